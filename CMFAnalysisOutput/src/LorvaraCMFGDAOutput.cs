/*
 * Holds one model's analysis results as public fields and properties for report builders to read.
 * Passed is the only computed member, and it combines the four design-stage objects. The
 * constructor creates the stage, diagram and tabular objects so readers can use them at once.
 * Every other field keeps its default (0, false or null) until a producer assigns it. Units follow
 * the section comments: loads in kN/m², spans in m and support width in mm.
 */
namespace CMFAnalysisOutput
{
    /// <summary>
    /// Analysis result of one model as the report builders read it: load values, section
    /// properties, construction-stage (cs_), normal-stage (ns_), fire and punching results, the
    /// unity factors, the four design stages and the diagram and tabular results.
    /// </summary>
    public class LorvaraCMFGDAOutput
    {
        /// <summary>
        /// Creates every object-typed property up front so that Passed and the diagram readers work
        /// before any result is filled in. TabularResults starts as an empty array rather than
        /// null, so a loop over it runs zero times. The unity factor fields, the Fire_ arrays and
        /// punch_failLoad are not created here and stay null until assigned.
        /// </summary>
        public LorvaraCMFGDAOutput()
        {
            ConstructionStage = new LorvaraCMFDesignStageOutput();
            NormalStage = new LorvaraCMFDesignStageOutput();
            FireStage = new LorvaraCMFDesignStageOutput();
            ServiceabilityStage = new LorvaraCMFDesignStageOutput();
            BendingMomentDiagramData = new LorvaraCMFGraphOutput();
            ShearDiagramData = new LorvaraCMFGraphOutput();
            DeflectionDiagramData = new LorvaraCMFGraphOutput();
            TabularResults = new LorvaraCMFGTabularResult[0];
        }

        // Design stages; the model passes only when all four pass.
        public LorvaraCMFDesignStageOutput ConstructionStage { get; set; }
        public LorvaraCMFDesignStageOutput NormalStage { get; set; }
        public LorvaraCMFDesignStageOutput FireStage { get; set; }
        public LorvaraCMFDesignStageOutput ServiceabilityStage { get; set; }

        /// <summary>
        /// A model passes only if each stage passes. Because &amp;&amp; short-circuits, once
        /// ConstructionStage fails the other three are not read. The setters accept any value, so
        /// each stage that is reached must be non-null when this is read.
        /// </summary>
        public bool Passed
        {
            get { return ConstructionStage.Passed && NormalStage.Passed && FireStage.Passed && ServiceabilityStage.Passed; }
        }

        // Span type codes compared with spanType.
        public int stSINGLE { get { return 1; } }
        /// <summary>
        /// These are instance properties rather than constants, so callers compare through an
        /// output object. For example, out.spanType == out.stSINGLE holds when spanType is 1, and a
        /// spanType of 2 matches this one instead.
        /// </summary>
        public int stDOUBLEorCONTINUOUS { get { return 2; } }

        // Diagrams and tabular results
        public LorvaraCMFGraphOutput BendingMomentDiagramData { get; set; }
        public LorvaraCMFGraphOutput ShearDiagramData { get; set; }
        public LorvaraCMFGraphOutput DeflectionDiagramData { get; set; }
        public LorvaraCMFGTabularResult[] TabularResults { get; set; }

        // Unity factors
        public LorvaraCMFUnityFactorOutput DeckVerticalShearUF, DeckWebCrushingUF, MomentShearInteractionUF, NaturalFrequencyUF;
        public LorvaraCMFUnityFactorOutput SlabBendingUF, SlabShearBondUF, SlabShearPunchUF, SlabVerticalShearUF;
        public LorvaraCMFUnityFactorOutput ufs_aaP, ufs_aaN, ufs_dd1, ufs_dd2, ufs_ee1, ufs_ee2, ufs_i2, ufs_i21;

        // Loading summary (kN/m²)
        public double WetConcreteWeight, DryConcreteWeight, DeckSelfWeight, Imposed, ReinfSelfWeight, CeilingAndServices, Finishes, Partitions, Screeds;

        // Profile and section properties
        public double NominalSheetThk, DesignSheetThk, DeckYield, ShearBondCoeff, DeckKr, ConcreteVolume, AverageInertia;
        public double deck_Ix, deck_Ixh, deck_Ix_dyn, deck_ap, deck_ape, deck_h, deck_yp, deck_st, deck_br, deck_dd, deck_ds_V, deck_ds_m;
        public double deck_Mr, deck_Kr, deck_Pw, deck_MfRd, deck_MplRd, deck_dc, deck_z, deck_Fdeck, deck_Fbar, deck_Fcon;
        public double deck_clearSpan, deck_leff;
        public int deck_Prop, deck_LongShearMeth;
        public double slab_h, slab_Ixu, slab_Ixc, slab_Leff, slab_alpha, slab_fck, slab_fcu, slab_rhoD, slab_rhoW;

        // Spans (m) and support width (mm)
        public int spanType;
        public double span, span1, span2, supwidth;

        // Loads, partial factors and limits
        public double psf_dead, psf_live, Europsf_gamma_VS;
        public double lLoad_dld, lLoad_dlcW, lLoad_dlcD, lLoad_dlcp, lLoad_reinft, lLoad_ilc, lLoad_ilo, lLoad_ilp, lLoad_scs, lLoad_sfi, lLoad_ssd, lload_dlcSuperPonding;
        public double lLoad_cdL, lLoad_cdLA, lLoad_cdLnP, lLoad_cdLAnP, lLoad_cdLPcrit, lLoad_cdLnPcrit, lLoad_idL, lLoad_idLA, lLoad_tdL, lLoad_tdLA, lLoad_NFL;
        public double bar_Area_transv_reinf_concentr_load;

        // Construction stage
        public double Va1, Va3, cs_Va, cs_VaM, cs_VaW, CS_VaMW, cs_Vr, cs_Pw, cs_RLM, cs_RcUP, cs_udlT, cs_pdist, cs_xmP;
        public double cs_Map, cs_Man, cs_ManW, cs_MrP, cs_MrN, cs_def, cs_def1;
        public double cs_VaMMaxOverallShear, cs_VaWMaxReac, cs_ManWMaxReac, cs_ManWMaxIntermShear, cs_VAMWMaxIntermShear;
        public double cs_VaSLS, cs_VaSLSMaxHog, cs_ManSLS, cs_ManSLSMaxReact;

        // Normal stage
        public double ns_Va, ns_Vr, ns_vc, ns_Vas, ns_VS, ns_V_deck, ns_V_stud, ns_Lv, ns_Map, ns_MrP, ns_def, ns_defA, ns_defD, ns_defpr;
        public double VertShear_nu_min, VertShear_bw, VertShear_dp, VertShear_C_Rdc, VertShear_k, VertShear_rho_l;

        // Punching shear
        public string punch_failLoad;
        public double punch_shearA, punch_ShearA_conc, punch_ShearA_control, punch_punchVMax, punch_punchVdes, punch_nu_Rdmax, punch_nu_Rdc;

        // Fire
        public double fire_Leff, fire_SLW, fire_Pro, Fire_ilo, Fire_ilp, fire_FIL1, fire_FIL2, fire_Ma, fire_MposMax, fire_Msag, fire_Mhog, fire_Mr;
        public double fire_prd, fire_prdmax, fire_upLift, out_Fire_total_UDL;
        /// <summary>
        /// Both flags default to false until a producer sets them.
        /// </summary>
        public bool Out_fibre, OutputBendingDeflectionTable;
        /// <summary>
        /// The four fire arrays start null and nothing here ties their lengths together, so a
        /// reader indexing them side by side must check each one.
        /// </summary>
        public double[] Fire_xi, Fire_Mi, Fire_di, Fire_Ri;
        public double Fire_FibreSpan, Fire_UF1, Fire_UF2, FibreMaxSupMom, FibreMaxSpanLoc, FibreMaxSpanMom, Max_mom, Min_mom;
    }
}
