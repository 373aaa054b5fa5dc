/*
 * Offers the stud choices as shared static instances: None for no studs, and three diameters whose
 * labels hold only the number, without a unit.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFStudDiameter
    {
        /// <summary>
        /// No studs.
        /// </summary>
        public static LorvaraCMFStudDiameter None = new LorvaraCMFStudDiameter() { Label = "None" };

        /// <summary>
        /// 16mm stud
        /// </summary>
        public static LorvaraCMFStudDiameter _16 = new LorvaraCMFStudDiameter() { Label = "16" };

        /// <summary>
        /// 19mm stud
        /// </summary>
        public static LorvaraCMFStudDiameter _19 = new LorvaraCMFStudDiameter() { Label = "19" };

        /// <summary>
        /// 22mm stud
        /// </summary>
        public static LorvaraCMFStudDiameter _22 = new LorvaraCMFStudDiameter() { Label = "22" };

        /// <summary>
        /// ToString returns that label, so a diameter prints as a bare number such as 19.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
