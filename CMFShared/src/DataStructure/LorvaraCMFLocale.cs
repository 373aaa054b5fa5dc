/*
 * Lists the supported regions as three shared instances with display labels and integers 1 to 3,
 * and maps an integer back to its region.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFLocale
    {
        public static LorvaraCMFLocale UK = new LorvaraCMFLocale() { Label = "UK", PrisaviaValue = 1 };

        public static LorvaraCMFLocale New_Zealand = new LorvaraCMFLocale() { Label = "New Zealand", PrisaviaValue = 2 };

        public static LorvaraCMFLocale RESTOFWORLD = new LorvaraCMFLocale() { Label = "Rest Of The World", PrisaviaValue = 3 };

        /// <summary>
        /// Numbering starts at 1, so 0 throws NotSupportedException, as does anything above 3.
        /// There is no implicit conversion, so callers use this method.
        /// </summary>
        public static LorvaraCMFLocale Convert(int prisaviaValue)
        {
            if (LorvaraCMFLocale.UK.PrisaviaValue == prisaviaValue)
                return LorvaraCMFLocale.UK;
            if (LorvaraCMFLocale.New_Zealand.PrisaviaValue == prisaviaValue)
                return LorvaraCMFLocale.New_Zealand;
            if (LorvaraCMFLocale.RESTOFWORLD.PrisaviaValue == prisaviaValue)
                return LorvaraCMFLocale.RESTOFWORLD;
            throw new System.NotSupportedException();
        }

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
        public int PrisaviaValue { get; private set; }
    }
}
