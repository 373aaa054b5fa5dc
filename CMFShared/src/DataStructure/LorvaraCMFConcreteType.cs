/*
 * Represents the two concrete densities, normal and light weight, as shared instances holding a
 * short type code, a display label and an integer. Convert and an implicit int conversion map 0
 * and 1 back to them.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFConcreteType
    {
        public static LorvaraCMFConcreteType NWC = new LorvaraCMFConcreteType() { Type = "NWC", Label = "Normal Weight", PrisaviaValue = 0 };
        public static LorvaraCMFConcreteType LWC = new LorvaraCMFConcreteType() { Type = "LWC", Label = "Light Weight", PrisaviaValue = 1 };

        /// <summary>
        /// Compares against the current PrisaviaValue, which has a public setter. Integers not held
        /// by NWC or LWC throw NotSupportedException.
        /// </summary>
        public static LorvaraCMFConcreteType Convert(int prisaviaValue)
        {
            if (LorvaraCMFConcreteType.NWC.PrisaviaValue == prisaviaValue)
                return LorvaraCMFConcreteType.NWC;
            if (LorvaraCMFConcreteType.LWC.PrisaviaValue == prisaviaValue)
                return LorvaraCMFConcreteType.LWC;

            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFConcreteType(int value)
        {
            return Convert(value);
        }

        public override string ToString()
        {
            return Label;
        }

        public string Type { get; set; }
        public string Label { get; set; }
        public int PrisaviaValue { get; set; }
    }
}
