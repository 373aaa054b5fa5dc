/*
 * Defines five building categories as shared instances, each with a label, an integer Id and three
 * factors named Europsf_psi0 to Europsf_psi2. Convert, or an implicit int conversion, maps an
 * integer back to its category. Residential and Office carry the same factors, as do Congregation
 * and Shopping; Storage has the highest set.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFBuildingCategory
    {
        public static LorvaraCMFBuildingCategory Residential = new LorvaraCMFBuildingCategory()
        {
            Label = "A - Residential",
            Id = 0,
            Europsf_psi0 = 0.7,
            Europsf_psi1 = 0.5,
            Europsf_psi2 = 0.3
        };

        public static LorvaraCMFBuildingCategory Office = new LorvaraCMFBuildingCategory()
        {
            Label = "B - Office",
            Id = 1,
            Europsf_psi0 = 0.7,
            Europsf_psi1 = 0.5,
            Europsf_psi2 = 0.3
        };

        public static LorvaraCMFBuildingCategory Congregation = new LorvaraCMFBuildingCategory()
        {
            Label = "C - Congregation",
            Id = 2,
            Europsf_psi0 = 0.7,
            Europsf_psi1 = 0.7,
            Europsf_psi2 = 0.6
        };

        public static LorvaraCMFBuildingCategory Shopping = new LorvaraCMFBuildingCategory()
        {
            Label = "D - Shopping",
            Id = 3,
            Europsf_psi0 = 0.7,
            Europsf_psi1 = 0.7,
            Europsf_psi2 = 0.6
        };

        public static LorvaraCMFBuildingCategory Storage = new LorvaraCMFBuildingCategory()
        {
            Label = "E - Storage",
            Id = 4,
            Europsf_psi0 = 1.0,
            Europsf_psi1 = 0.9,
            Europsf_psi2 = 0.8
        };

        /// <summary>
        /// Checks each category's current Id in turn and returns the first match. For example,
        /// Convert(4) yields Storage with factors 1.0, 0.9 and 0.8, while 5 or -1 throws
        /// NotSupportedException.
        /// </summary>
        public static LorvaraCMFBuildingCategory Convert(int id)
        {
            if (LorvaraCMFBuildingCategory.Residential.Id == id)
                return LorvaraCMFBuildingCategory.Residential;
            if (LorvaraCMFBuildingCategory.Office.Id == id)
                return LorvaraCMFBuildingCategory.Office;
            if (LorvaraCMFBuildingCategory.Congregation.Id == id)
                return LorvaraCMFBuildingCategory.Congregation;
            if (LorvaraCMFBuildingCategory.Shopping.Id == id)
                return LorvaraCMFBuildingCategory.Shopping;
            if (LorvaraCMFBuildingCategory.Storage.Id == id)
                return LorvaraCMFBuildingCategory.Storage;

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Lets an integer be assigned where a category is expected; it throws the same exceptions
        /// as Convert.
        /// </summary>
        public static implicit operator LorvaraCMFBuildingCategory(int value)
        {
            return Convert(value);
        }

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Unlike the other properties, Id has a public setter. Changing it on a shared instance
        /// changes which integer Convert maps to that category.
        /// </summary>
        public int Id { get; set; }
        public string Label { get; private set; }
        public double Europsf_psi0 { get; private set; }
        public double Europsf_psi1 { get; private set; }
        public double Europsf_psi2 { get; private set; }
    }
}
