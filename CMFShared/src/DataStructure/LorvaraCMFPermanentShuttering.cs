/*
 * Offers the two permanent-shuttering choices, each with a display label and a bool value.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFPermanentShuttering
    {
        public static LorvaraCMFPermanentShuttering Yes = new LorvaraCMFPermanentShuttering() { Label = "Yes", PrisaviaValue = true };
        public static LorvaraCMFPermanentShuttering No = new LorvaraCMFPermanentShuttering() { Label = "No", PrisaviaValue = false };

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Lets an instance be used directly as a bool; converting a null reference throws, since
        /// PrisaviaValue is read from it.
        /// </summary>
        public static implicit operator bool(LorvaraCMFPermanentShuttering value)
        {
            return value.PrisaviaValue;
        }

        public string Label { get; private set; }
        public bool PrisaviaValue { get; private set; }
    }
}
