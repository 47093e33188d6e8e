namespace FENRORAPrinterPublic
{
    public enum PrintMode5P
    {
        Vert = 0,
        HorzFast,
        HorzDetail,
    }

    public enum FeedingMode
    {
        LessX = 0,
        GreatX,
    }
}
