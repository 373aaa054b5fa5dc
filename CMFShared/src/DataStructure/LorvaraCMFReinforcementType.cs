/*
 * Offers two reinforcement choices, Mesh and Fibre, as shared static instances whose ToString
 * returns the label; an instance made with new has a null label.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFReinforcementType
    {
        public static LorvaraCMFReinforcementType Mesh = new LorvaraCMFReinforcementType() { Label = "Mesh" };
        public static LorvaraCMFReinforcementType Fibre = new LorvaraCMFReinforcementType() { Label = "Fibre" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
