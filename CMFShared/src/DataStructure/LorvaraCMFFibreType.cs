/*
 * Holds one fibre product's details: identifiers and names, a minimum cube strength and a dosage
 * list kept as text, and six float coefficients. ToString shows the type name.
 */
using System.Collections.Generic;

namespace CMFShared.DataStructure
{
    public class LorvaraCMFFibreType
    {
        public int ID { get; set; }
        public string FibreTypeName { get; set; }
        public string Manufacturer { get; set; }
        public string AssociatedSynFibreName { get; set; }
        public string AssociatedSynFibreDosage { get; set; }
        public string MinConcreteCubeStrength { get; set; }
        public float g1 { get; set; }
        public float m1 { get; set; }
        public float c1 { get; set; }
        public float g4 { get; set; }
        public float m4 { get; set; }
        public float c4 { get; set; }

        /// <summary>
        /// Returns a new placeholder on every read, with only the name set, so a reference
        /// comparison against PleaseSelect never matches; compare FibreTypeName instead.
        /// </summary>
        public static LorvaraCMFFibreType PleaseSelect
        {
            get
            {
                return new LorvaraCMFFibreType() { FibreTypeName = "Please Select" };
            }
        }

        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check.
        /// </summary>
        public List<string> DosageRange { get; set; } = new List<string>();

        public static LorvaraCMFFibreType Convert(string prisaviaValue)
        {
            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFFibreType(string value)
        {
            return Convert(value);
        }

        public override string ToString()
        {
            return FibreTypeName;
        }
    }
}
