/*
 * Represents fibre dosages with six shared standard values and turns a double, or a numeric
 * string, into a dosage. Standard values map to the shared instances, and anything else gets a
 * fresh object, so nonstandard dosages are still accepted.
 */
using System.Collections.Generic;

namespace CMFShared.DataStructure
{
    public class LorvaraCMFFibreDosage
    {
        public static LorvaraCMFFibreDosage _20 = new LorvaraCMFFibreDosage() { Label = "20", Value = 20 };

        public static LorvaraCMFFibreDosage _25 = new LorvaraCMFFibreDosage() { Label = "25", Value = 25 };

        public static LorvaraCMFFibreDosage _30 = new LorvaraCMFFibreDosage() { Label = "30", Value = 30 };

        public static LorvaraCMFFibreDosage _35 = new LorvaraCMFFibreDosage() { Label = "35", Value = 35 };

        public static LorvaraCMFFibreDosage _40 = new LorvaraCMFFibreDosage() { Label = "40", Value = 40 };

        public static LorvaraCMFFibreDosage _45 = new LorvaraCMFFibreDosage() { Label = "45", Value = 45 };

        /// <summary>
        /// The standard dosages in ascending order; values created by conversion are not added
        /// here.
        /// </summary>
        public static List<LorvaraCMFFibreDosage> FullList = new List<LorvaraCMFFibreDosage>() { _20, _25, _30, _35, _40, _45 };

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Goes through the double conversion, so standard values return the shared instance.
        /// Non-numeric text throws.
        /// </summary>
        public static implicit operator LorvaraCMFFibreDosage(string value)
        {
            // double.Parse follows the current culture, so the decimal separator in the text must
            // match it.
            return double.Parse(value);
        }

        public static implicit operator LorvaraCMFFibreDosage(double value)
        {
            if (value == _20.Value)
                return _20;
            if (value == _25.Value)
                return _25;
            if (value == _30.Value)
                return _30;
            if (value == _35.Value)
                return _35;
            if (value == _40.Value)
                return _40;
            if (value == _45.Value)
                return _45;

            // A nonstandard value such as 22.5 returns a new instance labelled by
            // value.ToString(). Two conversions of the same value therefore give distinct objects
            // that differ by reference.
            return new LorvaraCMFFibreDosage() { Label = value.ToString(), Value = value };
        }

        public string Label { get; private set; }
        public double Value { get; private set; }
    }
}
