namespace FENRORAPrinterM
{
    public enum UILengthUnit
    {
        MM = 0,
    }

    public static class UIPreference
    {
        const float MMPerInch = 25.4f;

        /// <summary>
        /// A length in the given unit, in inches.
        /// </summary>
        public static float ToInchLength(UILengthUnit unit, float value)
        {
            return unit == UILengthUnit.MM ? value / MMPerInch : value;
        }
    }
}
