/*
 * Lists fire design methods as shared instances with a label, an integer and a flag saying whether
 * the method is bar-based. The integers overlap between design codes: Bar and FireEngineering both
 * use 1, and FibreBar and Simple both use 2. Convert therefore needs the design code to pick the
 * right set.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFFireDesignMethod
    {
        public static LorvaraCMFFireDesignMethod MeshDeck = new LorvaraCMFFireDesignMethod() { Label = "Mesh + Deck", PrisaviaValue = 0, IsBarMethod = false };
        public static LorvaraCMFFireDesignMethod Bar = new LorvaraCMFFireDesignMethod() { Label = "Bar", PrisaviaValue = 1, IsBarMethod = true };
        public static LorvaraCMFFireDesignMethod FibreBar = new LorvaraCMFFireDesignMethod() { Label = "Fibre + Deck (+ Bar)", PrisaviaValue = 2, IsBarMethod = true };
        /// <summary>
        /// FireEngineering and Simple belong to BS5950, and MeshDeck, Bar and FibreBar belong to
        /// Eurocode, as Convert shows.
        /// </summary>
        public static LorvaraCMFFireDesignMethod FireEngineering = new LorvaraCMFFireDesignMethod() { Label = "Fire Engineering", PrisaviaValue = 1, IsBarMethod = true };
        public static LorvaraCMFFireDesignMethod Simple = new LorvaraCMFFireDesignMethod() { Label = "Simple", PrisaviaValue = 2, IsBarMethod = false };

        /// <summary>
        /// For BS5950, accepts 1 or 2, so Convert(2, BS5950) returns Simple while Convert(2,
        /// Eurocode) returns FibreBar; for Eurocode, accepts 0 to 2. BS5950 with 0, any other
        /// integer, or a design code object other than the two shared instances throws
        /// NotSupportedException.
        /// </summary>
        public static LorvaraCMFFireDesignMethod Convert(int prisaviaValue, LorvaraCMFDesignCode code)
        {
            if (code == LorvaraCMFDesignCode.BS5950)
            {
                if (LorvaraCMFFireDesignMethod.FireEngineering.PrisaviaValue == prisaviaValue)
                    return LorvaraCMFFireDesignMethod.FireEngineering;
                if (LorvaraCMFFireDesignMethod.Simple.PrisaviaValue == prisaviaValue)
                    return LorvaraCMFFireDesignMethod.Simple;
            }
            if (code == LorvaraCMFDesignCode.Eurocode)
            {
                if (LorvaraCMFFireDesignMethod.MeshDeck.PrisaviaValue == prisaviaValue)
                    return LorvaraCMFFireDesignMethod.MeshDeck;
                if (LorvaraCMFFireDesignMethod.Bar.PrisaviaValue == prisaviaValue)
                    return LorvaraCMFFireDesignMethod.Bar;
                if (LorvaraCMFFireDesignMethod.FibreBar.PrisaviaValue == prisaviaValue)
                    return LorvaraCMFFireDesignMethod.FibreBar;
            }

            throw new System.NotSupportedException();
        }

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
        public int PrisaviaValue { get; private set; }
        public bool IsBarMethod { get; private set; }
    }
}
