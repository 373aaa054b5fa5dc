/*
 * Models the number of deck props, zero to two, as shared instances with labels, converting an
 * integer to the matching instance through Convert or implicitly. LorvaraCMFLogic compares against
 * NOPROPS by reference, which works because conversion returns these shared objects.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFDeckProppingNumber
    {
        public static LorvaraCMFDeckProppingNumber NOPROPS = new LorvaraCMFDeckProppingNumber() { Label = "No Props", PrisaviaValue = 0 };
        public static LorvaraCMFDeckProppingNumber ONEPROPS = new LorvaraCMFDeckProppingNumber() { Label = "One Prop", PrisaviaValue = 1 };
        public static LorvaraCMFDeckProppingNumber TWOPROPS = new LorvaraCMFDeckProppingNumber() { Label = "Two Props", PrisaviaValue = 2 };

        /// <summary>
        /// Accepts 0, 1 or 2; for example, 1 returns ONEPROPS, and 3 or -1 throws
        /// NotSupportedException.
        /// </summary>
        public static LorvaraCMFDeckProppingNumber Convert(int prisaviaValue)
        {
            if (LorvaraCMFDeckProppingNumber.NOPROPS.PrisaviaValue == prisaviaValue)
                return LorvaraCMFDeckProppingNumber.NOPROPS;
            if (LorvaraCMFDeckProppingNumber.ONEPROPS.PrisaviaValue == prisaviaValue)
                return LorvaraCMFDeckProppingNumber.ONEPROPS;
            if (LorvaraCMFDeckProppingNumber.TWOPROPS.PrisaviaValue == prisaviaValue)
                return LorvaraCMFDeckProppingNumber.TWOPROPS;
            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFDeckProppingNumber(int value)
        {
            return Convert(value);
        }

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Private setters keep the shared instances fixed.
        /// </summary>
        public string Label { get; private set; }
        public int PrisaviaValue { get; private set; }
    }
}
