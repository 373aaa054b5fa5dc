/*
 * Represents four mesh designations as shared instances whose label and stored string are the
 * same. It offers implicit conversions to and from string and a numeric reading of the
 * designation.
 */
using System.Text.RegularExpressions;

namespace CMFShared.DataStructure
{
    public class LorvaraCMFMeshType
    {
        public static LorvaraCMFMeshType A142 = new LorvaraCMFMeshType() { Label = "A142", PrisaviaValue = "A142" };
        public static LorvaraCMFMeshType A193 = new LorvaraCMFMeshType() { Label = "A193", PrisaviaValue = "A193" };
        public static LorvaraCMFMeshType A252 = new LorvaraCMFMeshType() { Label = "A252", PrisaviaValue = "A252" };
        public static LorvaraCMFMeshType A393 = new LorvaraCMFMeshType() { Label = "A393", PrisaviaValue = "A393" };

        /// <summary>
        /// Matches with case-sensitive string equality, so "A193" returns A193, while "a193" or
        /// "A200" throws NotSupportedException.
        /// </summary>
        public static LorvaraCMFMeshType Convert(string prisaviaValue)
        {
            if (LorvaraCMFMeshType.A142.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshType.A142;
            if (LorvaraCMFMeshType.A193.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshType.A193;
            if (LorvaraCMFMeshType.A252.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshType.A252;
            if (LorvaraCMFMeshType.A393.PrisaviaValue == prisaviaValue)
                return LorvaraCMFMeshType.A393;

            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFMeshType(string value)
        {
            return Convert(value);
        }

        /// <summary>
        /// Returns PrisaviaValue, so converting a null mesh type throws NullReferenceException.
        /// </summary>
        public static implicit operator string(LorvaraCMFMeshType value)
        {
            return value.PrisaviaValue;
        }

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
        public string PrisaviaValue { get; private set; }

        /// <summary>
        /// Takes the first run of digits in the label, so "A252" gives 252. The regex runs on every
        /// read.
        /// </summary>
        public double AsDouble
        {
            get { return double.Parse(Regex.Match(Label, @"\d+").Value); }
        }
    }
}
