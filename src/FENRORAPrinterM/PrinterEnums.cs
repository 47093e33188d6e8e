namespace FENRORAPrinterM
{
    public enum JetStatusEnum
    {
        RETURN_NO_ERROR = 0,
        RETURN_NCU_NOT_READY,
        RETURN_PAUSED,
    }

    public enum MoveDirectionEnum
    {
        DIRECTION_LOGIC_LEFT = 0,
        DIRECTION_LOGIC_RIGHT,
        DIRECTION_LOGIC_FAR,
        DIRECTION_LOGIC_NEAR,
        DIRECTION_LOGIC_UP,
        DIRECTION_LOGIC_DOWN,
    }

    public struct MotionDebugInfo
    {
        public int xPos;
        public int yPos;
        public int nDebugInt1;
        public int nDebugInt2;
        public int nDebugInt3;
        public int nDebugInt4;
    }
}
