/*
 * Keeps the engine's shared calculation inputs and results as public static fields of plain
 * structs. Each field exists once per process, so every routine sees the last values written, and
 * values from one calculation stay until overwritten.
 */
namespace PRISAVIA
{
    /// <summary>
    /// Global state of the engine, shared by its calculation routines. Lengths are in mm unless
    /// a routine says otherwise.
    /// </summary>
    internal static class modGLB
    {
        /// <summary>
        /// Shallow_Deck is 0, so typeofdeck starts as Shallow_Deck until set.
        /// </summary>
        public enum typeofdeck_index
        {
            Shallow_Deck,
            Deep_Deck
        }

        public struct MeshData
        {
            public string type;
            public float A;
            public float dia;
            public int layer;
            public float wt;
            public float cover;
            public float limitCover;
            public string CalculatedMesh;
            public bool msgDisplay;
        }

        public struct BarData
        {
            public float dia;
            public float wt;
        }

        public struct DeckData
        {
            public float st;
            public float wtr;
            public float wcr;
            public float h;
            public float t;
            public float Ap;
            public float yp;
            public float MrP;
            public float MrN;
            public float Vr;
            public float Pw;
        }

        public struct SlabData
        {
            public float h;
        }

        public struct LoadData
        {
            public float reinft;
        }

        /// <summary>
        /// Same four fields as the end of DeckData, but a separate type, so values pass between
        /// them field by field.
        /// </summary>
        public struct ResistanceData
        {
            public float MrP;
            public float MrN;
            public float Vr;
            public float Pw;
        }

        /// <summary>
        /// These struct fields are values, not references: copying Deck into a local and changing
        /// the local leaves modGLB.Deck as it was.
        /// </summary>
        public static typeofdeck_index typeofdeck;
        public static float SupWidth;
        public static MeshData Mesh;
        public static BarData Bar;
        public static DeckData Deck;
        public static SlabData Slab;
        public static LoadData lLoad;
        public static ResistanceData CS;
        public static int conStage;
    }
}
