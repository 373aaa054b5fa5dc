/*
 * Lists concrete strength grades as shared instances whose only stored data is a label; both
 * strength values are parsed out of that label on each read. GetNWCGrades and GetLWCGrades pick
 * the grade list for a design code. Convert searches those lists to turn a label, or an implicitly
 * converted string, back into the shared instance.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFConcreteGrade
    {
        public static LorvaraCMFConcreteGrade C20_25 = new LorvaraCMFConcreteGrade() { Label = "C20/25" };
        public static LorvaraCMFConcreteGrade C25_30 = new LorvaraCMFConcreteGrade() { Label = "C25/30" };
        public static LorvaraCMFConcreteGrade C30_37 = new LorvaraCMFConcreteGrade() { Label = "C30/37" };
        public static LorvaraCMFConcreteGrade C35_45 = new LorvaraCMFConcreteGrade() { Label = "C35/45" };
        public static LorvaraCMFConcreteGrade C40_50 = new LorvaraCMFConcreteGrade() { Label = "C40/50" };
        public static LorvaraCMFConcreteGrade C45_55 = new LorvaraCMFConcreteGrade() { Label = "C45/55" };

        /// <summary>
        /// The LC fields carry labels without the L, so Convert finds them by labels such as
        /// "C25/28". These labels do not clash with the six normal-weight Eurocode labels.
        /// </summary>
        public static LorvaraCMFConcreteGrade LC25_28 = new LorvaraCMFConcreteGrade() { Label = "C25/28" };
        public static LorvaraCMFConcreteGrade LC30_33 = new LorvaraCMFConcreteGrade() { Label = "C30/33" };
        public static LorvaraCMFConcreteGrade LC35_38 = new LorvaraCMFConcreteGrade() { Label = "C35/38" };
        public static LorvaraCMFConcreteGrade LC40_44 = new LorvaraCMFConcreteGrade() { Label = "C40/44" };
        public static LorvaraCMFConcreteGrade LC45_50 = new LorvaraCMFConcreteGrade() { Label = "C45/50" };
        public static LorvaraCMFConcreteGrade LC50_55 = new LorvaraCMFConcreteGrade() { Label = "C50/55" };

        public static LorvaraCMFConcreteGrade C25 = new LorvaraCMFConcreteGrade() { Label = "C25" };
        public static LorvaraCMFConcreteGrade C30 = new LorvaraCMFConcreteGrade() { Label = "C30" };
        public static LorvaraCMFConcreteGrade C35 = new LorvaraCMFConcreteGrade() { Label = "C35" };
        public static LorvaraCMFConcreteGrade C40 = new LorvaraCMFConcreteGrade() { Label = "C40" };
        public static LorvaraCMFConcreteGrade C45 = new LorvaraCMFConcreteGrade() { Label = "C45" };
        public static LorvaraCMFConcreteGrade C50 = new LorvaraCMFConcreteGrade() { Label = "C50" };
        public static LorvaraCMFConcreteGrade C55 = new LorvaraCMFConcreteGrade() { Label = "C55" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; set; }

        /// <summary>
        /// Takes the two characters after the leading C, so "C30/37" gives 30, while
        /// three-character labels such as "C40" give 0. The parse expects two digits at that
        /// position.
        /// </summary>
        public double fck
        {
            get
            {
                if (Label.Length == 3)
                    return 0;
                return double.Parse(Label.Substring(1, 2));
            }
        }

        /// <summary>
        /// For three-character labels, returns the two digits after C, so "C40" gives 40. Otherwise
        /// it reads the two characters at index 4, so "C30/37" gives 37 and "C25/28" gives 28.
        /// </summary>
        public double fcu
        {
            get
            {
                if (Label.Length == 3)
                {
                    return double.Parse(Label.Substring(1, 2));
                }
                else
                    return double.Parse(Label.Substring(4, 2));
            }
        }

        /// <summary>
        /// Searches the Eurocode normal-weight list first, then BS5950, then the lightweight lists;
        /// for BS5950 both lists hold the same seven instances. Matching uses exact, case-sensitive
        /// string equality.
        /// </summary>
        public static LorvaraCMFConcreteGrade Convert(string label)
        {
            foreach (LorvaraCMFConcreteGrade c in LorvaraCMFConcreteGrade.GetNWCGrades(LorvaraCMFDesignCode.Eurocode))
                if (c.Label == label)
                    return c;

            foreach (LorvaraCMFConcreteGrade c in LorvaraCMFConcreteGrade.GetNWCGrades(LorvaraCMFDesignCode.BS5950))
                if (c.Label == label)
                    return c;

            foreach (LorvaraCMFConcreteGrade c in LorvaraCMFConcreteGrade.GetLWCGrades(LorvaraCMFDesignCode.Eurocode))
                if (c.Label == label)
                    return c;

            foreach (LorvaraCMFConcreteGrade c in LorvaraCMFConcreteGrade.GetLWCGrades(LorvaraCMFDesignCode.BS5950))
                if (c.Label == label)
                    return c;

            // An unknown or null label returns null rather than throwing, and the implicit string
            // conversion passes that null on to the caller.
            return null;
        }

        /// <summary>
        /// Builds a new array on each call, so callers may change it without affecting later calls.
        /// Any design code object other than the two shared instances throws, since the comparison
        /// is by reference.
        /// </summary>
        public static LorvaraCMFConcreteGrade[] GetNWCGrades(LorvaraCMFDesignCode designCode)
        {
            if (designCode == LorvaraCMFDesignCode.Eurocode)
            {
                return new[] { C20_25, C25_30, C30_37, C35_45, C40_50, C45_55 };
            }

            if (designCode == LorvaraCMFDesignCode.BS5950)
            {
                return new[] { C25, C30, C35, C40, C45, C50, C55 };
            }

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// For BS5950, returns the same seven grades as the normal-weight list.
        /// </summary>
        public static LorvaraCMFConcreteGrade[] GetLWCGrades(LorvaraCMFDesignCode designCode)
        {
            if (designCode == LorvaraCMFDesignCode.Eurocode)
            {
                return new[] { LC25_28, LC30_33, LC35_38, LC40_44, LC45_50, LC50_55 };
            }

            if (designCode == LorvaraCMFDesignCode.BS5950)
            {
                return new[] { C25, C30, C35, C40, C45, C50, C55 };
            }

            throw new System.NotSupportedException();
        }

        public static implicit operator LorvaraCMFConcreteGrade(string value)
        {
            return Convert(value);
        }
    }
}
