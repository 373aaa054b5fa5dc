/*
 * Defines the two supported design codes as shared instances. Other classes branch on them by
 * reference comparison, so code should hold these objects rather than new ones.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFDesignCode
    {
        public static LorvaraCMFDesignCode BS5950 = new LorvaraCMFDesignCode() { Label = "BS5950", PrisaviaValue = 0 };
        public static LorvaraCMFDesignCode Eurocode = new LorvaraCMFDesignCode() { Label = "Eurocode", PrisaviaValue = 1 };

        /// <summary>
        /// 0 maps to BS5950 and 1 to Eurocode; any other integer throws NotSupportedException.
        /// There is no implicit conversion, so callers call this method directly.
        /// </summary>
        public static LorvaraCMFDesignCode Convert(int prisaviaValue)
        {
            if (LorvaraCMFDesignCode.BS5950.PrisaviaValue == prisaviaValue)
                return LorvaraCMFDesignCode.BS5950;
            if (LorvaraCMFDesignCode.Eurocode.PrisaviaValue == prisaviaValue)
                return LorvaraCMFDesignCode.Eurocode;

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
