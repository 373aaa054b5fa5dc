/*
 * Offers the two shear design methods, m-k and partial shear connection, as shared static
 * instances whose ToString returns that label.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFShearDesignMethod
    {
        public static LorvaraCMFShearDesignMethod mk = new LorvaraCMFShearDesignMethod() { Label = "m-k" };
        public static LorvaraCMFShearDesignMethod PSC = new LorvaraCMFShearDesignMethod() { Label = "Partial Shear Connection" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
