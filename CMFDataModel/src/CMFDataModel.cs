/*
 * Holds the editable data of a design project: a project owns a collection of models, and each
 * model groups span, profile, slab, reinforcement, stud, bar, loading and design-setting objects
 * plus three observable collections of additional loads. Each additional load raises a change
 * notification whenever one of its properties is set. The model passes these notifications to
 * outside listeners registered through Attach, and it re-wires loads as they are added to or
 * removed from the collections. Extension methods read the model to decide which inputs apply
 * under the chosen design code and to derive values such as the minimum construction load. The
 * Europsf_ design factors are not stored but are read from a shared resource-defaults instance on
 * each access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

using CMFShared.DataStructure;

namespace CMFDataModel
{
    public class LorvaraCMFBarData
    {
        public LorvaraCMFBarDiameter Diameter { get; set; }
        public double Yield { get; set; }
        public double AxisDistance { get; set; }
    }

    /// <summary>
    /// Plain settings holder: the Psf_ and Def_ values get no defaults or range checks here, while
    /// the six Europsf_ properties are read-only and are not stored on the instance.
    /// </summary>
    public class LorvaraCMFDesignSettings
    {
        public LorvaraCMFBuildingCategory BuildingCategory { get; set; }
        public double Psf_Fire { get; set; }
        public double Psf_Dead { get; set; }
        public double Psf_Live { get; set; }
        public double Psf_SDead { get; set; }
        public double Def_ConstructionStageLimit { get; set; }
        public double Def_ConstructionStageAbsoluteLimit { get; set; }
        public double Def_ConstructionStageNoPondingLimit { get; set; }
        public double Def_ConstructionStageNoPondingAbsoluteLimit { get; set; }
        public double Def_ImposedLimit { get; set; }
        public double Def_ImposedAbsoluteLimit { get; set; }
        public double Def_TotalLimit { get; set; }
        public double Def_TotalAbsoluteLimit { get; set; }
        public LorvaraCMFFireDesignMethod FireDesignMethod { get; set; }
        public LorvaraCMFShearDesignMethod ShearDesignMethod { get; set; }
        public double FireResistancePeriod { get; set; }
        public double ProportionOfLiveLoad { get; set; }
        public double NaturalFrqLimit { get; set; }
        public double Europsf_gamma_M0
        {
            // Each read looks up the range registered under this property's name in the shared
            // resource-defaults instance and returns its default, so every settings object reports
            // the same value, and a change in the resource data shows on the next read; the other
            // Europsf_ getters below follow the same pattern under their own names.
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                    CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_gamma_M0)).Default.Value;
            }
        }
        public double Europsf_gamma_M1
        {
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                        CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_gamma_M1)).Default.Value;
            }
        }
        public double Europsf_gamma_C
        {
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                        CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_gamma_C)).Default.Value;
            }
        }
        public double Europsf_gamma_S
        {
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                        CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_gamma_S)).Default.Value;
            }
        }
        public double Europsf_gamma_VS
        {
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                        CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_gamma_VS)).Default.Value;
            }
        }
        public double Europsf_xi
        {
            get
            {
                return CMFDataResources.LorvaraCMFResourceDefaults.Instance.FindRange(
                        CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFDesignSettings>(s => s.Europsf_xi)).Default.Value;
            }
        }
    }

    /// <summary>
    /// LastActiveModel is a public field, null until something assigns it.
    /// </summary>
    public class LorvaraCMFProjectEnvironmentSettings
    {
        public string LastActiveModel;
    }

    /// <summary>
    /// Public fields that all start false; the model's Report property reads and writes the Report
    /// field here, so this object must exist before Report is used.
    /// </summary>
    public class LorvaraCMFModelEnvironmentSettings
    {
        public bool Details_IsExpanded;
        public bool GA_IsEnabled;
        public bool GA_IsExpanded;
        public bool Loading_IsEnabled;
        public bool Loading_IsExpanded;
        public bool Profile_IsEnabled;
        public bool Profile_IsExpanded;
        public bool Slab_IsEnabled;
        public bool Slab_IsExpanded;
        public bool Slab_IsVisited;
        public bool Analysis_IsEnabled;
        public bool Analysis_IsExpanded;
        public bool IsVisited;
        public bool Report;
    }
    
    public class LorvaraCMFDetails
    {
        public string ClientName { get; set; }
        public string ClientCompany { get; set; }
        public string Location { get; set; }
        public string Reference { get; set; }
        public string CompanyName { get; set; }
        public string Comments { get; set; }
        public string PreparedBy { get; set; }
        public string SlabReference { get; set; }
        public string CheckedBy { get; set; }
    }

    /// <summary>
    /// Common state for the three kinds of additional load; each setter stores the value and then
    /// raises a change notification keyed by GetProName for that property's selector, and
    /// LorvaraCMFModelData passes these notifications to the handlers given to Attach.
    /// </summary>
    public abstract class LorvaraCMFLoad : CMFShared.LorvaraCMFNotifyPropertyObserver
    {
        public enum AdditionalLoadType
        {
            Parallel,
            Perpendicular,
            Point
        }

        /// <summary>
        /// Fixed by each subclass as Parallel, Perpendicular or Point, so callers can tell loads
        /// apart without type tests.
        /// </summary>
        public abstract AdditionalLoadType Type { get; }

        string _name;
        int _number;
        /// <summary>
        /// Shared by every load subclass and instance and never reset here, so numbers keep rising
        /// across all loads created in the process.
        /// </summary>
        private static int index;
        double _superDeadComponent;
        double _liveComponent;
        double _width;
        double _thickness;
        /// <summary>
        /// A new load is Black until Color is set.
        /// </summary>
        string _color = "Black";

        public LorvaraCMFLoad()
        {
            // Pre-increment gives the first load created the number 1 and the next 2, whichever
            // subclass each is; the Number setter can later overwrite this without touching the
            // counter.
            _number = ++index;
        }

        public string Name
        {
            get { return _name; }
            set
            { 
                _name = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.Name));
            }
        }

        public int Number
        {
            get { return _number; }
            set
            { 
                _number = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.Number));
            }
        }

        public string Color
        {
            get { return _color; }
            set { 
                _color = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.Color));
            }
        }

        public double SuperDeadComponent
        {
            get { return _superDeadComponent; }
            set { 
                _superDeadComponent = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.SuperDeadComponent));
            }
        }

        public double LiveComponent
        {
            get { return _liveComponent; }
            set { 
                _liveComponent = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.LiveComponent));
            }
        }

        public double Width
        {
            get { return _width; }
            set { 
                _width = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>( s => s.Width));
            }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { 
                _thickness = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFLoad>(s => s.Thickness));
            }
        }
    }

    /// <summary>
    /// One design model; load property changes flow from each load through its PropertyChanged
    /// event to the handlers registered with Attach.
    /// </summary>
    public class LorvaraCMFModelData : CMFShared.LorvaraCMFNotifyPropertyObserver
    {
        public LorvaraCMFModelData()
        {
            // A fresh GUID string per instance; Index starts empty rather than null.
            GUID = Guid.NewGuid().ToString();
            Index = "";

            // Every sub-object is created up front so the extension methods can dereference them
            // without null checks; CurVersion, Locale and DesignCode keep their type defaults.
            Details = new LorvaraCMFDetails();
            SpanData = new LorvaraCMFSpanData();
            UDLLoadingData = new LorvaraCMFUDLLoadingData();
            ProfileData = new LorvaraCMFProfileData();
            SlabData = new LorvaraCMFSlabData();
            StudData = new LorvaraCMFStudData();
            BarData = new LorvaraCMFBarData();
            ReinforcementData = new LorvaraCMFReinforcementData();
            DesignSettings = new LorvaraCMFDesignSettings();

            AdditionalParallelLoads = new ObservableCollection<LorvaraCMFParallelLoad>();
            AdditionalPerpendicularLoads = new ObservableCollection<LorvaraCMFPerpendicularLoad>();
            AdditionalPointLoads = new ObservableCollection<LorvaraCMFPointLoad>();

            EnvironmentSettings = new LorvaraCMFModelEnvironmentSettings();

            AnalysisStatus = LorvaraCMFAnalysisStatus.NONE;

            // Subscribed only after the collections exist; this wiring is what lets loads added
            // later receive the handlers already registered through Attach.
            AdditionalPerpendicularLoads.CollectionChanged += m_AdditionalLoads_CollectionChanged;
            AdditionalParallelLoads.CollectionChanged += m_AdditionalLoads_CollectionChanged;
            AdditionalPointLoads.CollectionChanged += m_AdditionalLoads_CollectionChanged;
        }
        
        public string GUID{ get; set; }
        public string Index{ get; set; }
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            { 
                _name = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFModelData>(s => s.Name));
            }
        }
        public LorvaraCMFDetails Details { get; set; }
        public LorvaraCMFCurVersion CurVersion { get; set; }
        public LorvaraCMFLocale Locale { get; set; }
        public LorvaraCMFDesignCode DesignCode { get; set; }
        public LorvaraCMFBarData BarData { get; set; }
        public LorvaraCMFStudData StudData { get; set; }
        public LorvaraCMFProfileData ProfileData { get; set; }
        public LorvaraCMFSpanData SpanData { get; set; }
        public LorvaraCMFSlabData SlabData { get; set; }
        public LorvaraCMFUDLLoadingData UDLLoadingData { get; set; }
        public LorvaraCMFReinforcementData ReinforcementData { get; set; }
        public LorvaraCMFDesignSettings DesignSettings { get; set; }
        public ObservableCollection<LorvaraCMFPerpendicularLoad> AdditionalPerpendicularLoads { get; set; }
        public ObservableCollection<LorvaraCMFParallelLoad> AdditionalParallelLoads { get; set; }
        public ObservableCollection<LorvaraCMFPointLoad> AdditionalPointLoads { get; set; }

        public bool ApplyAddLoading { get; set; }
        public LorvaraCMFModelEnvironmentSettings EnvironmentSettings { get; set; }

        LorvaraCMFAnalysisStatus _analysisStatus;
        public LorvaraCMFAnalysisStatus AnalysisStatus
        {
            get { return _analysisStatus; }
            set
            { 
                _analysisStatus = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFModelData>(s => s.AnalysisStatus));
            }
        }

        /// <summary>
        /// Stored in EnvironmentSettings rather than on the model, so it travels with those
        /// settings, while the change notification is still raised on the model.
        /// </summary>
        public bool Report
        {
            get { return EnvironmentSettings.Report; }
            set
            { 
                EnvironmentSettings.Report = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFModelData>(s => s.Report));
            }
        }
        /// <summary>
        /// Keeps the per-load subscriptions in step with the collections. Loads that are added pick
        /// up the current combined handler, and removed loads drop it; a Replace is a remove plus an
        /// add. A Reset (Clear) carries no old items, so it is not handled here.
        /// </summary>
        private void m_AdditionalLoads_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems are cast to the load base type, which is what lets all three collections
            // share this one handler.
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (LorvaraCMFLoad item in e.OldItems)
                {
                    item.PropertyChanged -= m_PropertyChanged;
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                // New items pick up m_PropertyChanged as it stands at that moment; a handler
                // attached afterwards reaches them through the loop in Attach.
                foreach (LorvaraCMFLoad item in e.NewItems)
                {
                    item.PropertyChanged += m_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Combined delegate of every handler passed to Attach and not yet removed; null when there
        /// is none, in which case subscribing a new load adds nothing.
        /// </summary>
        PropertyChangedEventHandler m_PropertyChanged;
        /// <summary>
        /// Subscribes the handler to every current load and records it for loads added later.
        /// Removing it first means that calling Attach twice with the same handler leaves one
        /// subscription, not two.
        /// </summary>
        public void Attach(PropertyChangedEventHandler propertyChanged)
        {
            DeAttach(propertyChanged);
            foreach (LorvaraCMFPerpendicularLoad load in AdditionalPerpendicularLoads)
            {
                load.PropertyChanged += propertyChanged;
            }

            foreach (LorvaraCMFParallelLoad load in AdditionalParallelLoads)
            {
                load.PropertyChanged += propertyChanged;
            }

            foreach (LorvaraCMFPointLoad load in AdditionalPointLoads)
            {
                load.PropertyChanged += propertyChanged;
            }
            m_PropertyChanged += propertyChanged;
        }

        /// <summary>
        /// Reverses Attach: removes the handler from each current load and from the combined
        /// delegate, and removing a handler that was never added changes nothing. Example: after
        /// Attach(h1) and Attach(h2), a newly added load gets h1 and h2; a later DeAttach(h1)
        /// leaves that load with only h2.
        /// </summary>
        public void DeAttach(PropertyChangedEventHandler propertyChanged)
        {
            foreach (LorvaraCMFPerpendicularLoad load in AdditionalPerpendicularLoads)
            {
                load.PropertyChanged -= propertyChanged;
            }

            foreach (LorvaraCMFParallelLoad load in AdditionalParallelLoads)
            {
                load.PropertyChanged -= propertyChanged;
            }

            foreach (LorvaraCMFPointLoad load in AdditionalPointLoads)
            {
                load.PropertyChanged -= propertyChanged;
            }
            m_PropertyChanged -= propertyChanged;
        }

        /// <summary>
        /// IsAnalysed treats any non-null value here as a completed analysis; the result type is
        /// left open as object.
        /// </summary>
        public object AnalysisOutput { get; set; }

    }
    /// <summary>
    /// Predicates and derived values over a model, mostly deciding which inputs apply for the
    /// chosen design code, span type and shuttering.
    /// </summary>
    public static class LorvaraCMFModelDataExtension
    {
        public static bool IsAnalysed(this LorvaraCMFModelData model)
        {
            return model.AnalysisOutput != null;
        }

        /// <summary>
        /// Delegates to shared logic with the propping number as its only input.
        /// </summary>
        public static bool IsDeckProppingWidthApplicable(this LorvaraCMFModelData model)
        {
            return CMFShared.LorvaraCMFLogic.IsDeckProppingWidthApplicable(model.SpanData.DeckProppingNumber);
        }
        /// <summary>
        /// True for any span type other than double span; for a double span only when both lengths
        /// are exactly equal, so 4.0 and 4.0 gives true and 4.0 and 4.5 gives false.
        /// </summary>
        public static bool IsDeckProppingNumberApplicable(this LorvaraCMFModelData model)
        {
            return model.SpanData.SpanType != LorvaraCMFSpanType.DOUBLESPAN || IsEqualSpan(model);
        }

        public static bool IsSuperDeadParFactorApplicable(this LorvaraCMFModelData model)
        {
            return CMFShared.LorvaraCMFLogic.IsSuperDeadParFactorApplicable(model.DesignCode);
        }

        public static bool IsFireParFactorApplicable(this LorvaraCMFModelData model)
        {
            return CMFShared.LorvaraCMFLogic.IsFireParFactorApplicable(model.DesignCode);
        }
        public static bool IsMeshSelected(this LorvaraCMFModelData model)
        {
            return model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Mesh;
        }
        public static bool IsFibreSelected(this LorvaraCMFModelData model)
        {
            return model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Fibre;
        }

        /// <summary>
        /// Needs fibre reinforcement in every case. Under BS5950 any fibre type counts; under
        /// Eurocode the type must be set and its name must differ from the PleaseSelect entry; any
        /// other design code gives false.
        /// </summary>
        public static bool IsFibreTypeSelected(this LorvaraCMFModelData model)
        {
            return (IsBS(model) 
                    || (IsEurocode(model) && model.ReinforcementData.FibreType != null && model.ReinforcementData.FibreType.FibreTypeName != LorvaraCMFFibreType.PleaseSelect.FibreTypeName)) 
                    && model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Fibre;
        }
        
        public static bool IsFibreDosageApplicable(this LorvaraCMFModelData model)
        {
            return CMFShared.LorvaraCMFLogic.IsFibreDosageApplicable(model.DesignCode, model.ProfileData.Grade);
        }

        /// <summary>
        /// The stud check and the bar check below both treat the None diameter as meaning the item
        /// is not used.
        /// </summary>
        public static bool IsStudApplicable(this LorvaraCMFModelData model)
        {
            return model.StudData.Diameter != LorvaraCMFStudDiameter.None;
        }

        public static bool IsBarApplicable(this LorvaraCMFModelData model)
        {
            return model.BarData.Diameter != LorvaraCMFBarDiameter.None;
        }
        public static bool IsSpan2Applicable(this LorvaraCMFModelData model)
        {
            return model.SpanData.SpanType == LorvaraCMFSpanType.DOUBLESPAN;
        }
        /// <summary>
        /// Exact floating-point comparison, so lengths that differ only by rounding count as
        /// unequal; SpanLength2 is compared even for a single span.
        /// </summary>
        public static bool IsEqualSpan(this LorvaraCMFModelData model)
        {
            return model.SpanData.SpanLength1 == model.SpanData.SpanLength2;
        }

        public static bool IsSlabContinuityApplicable(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.Eurocode;
        }

        /// <summary>
        /// Requires a single span and no permanent shuttering, while the end-span and loading
        /// checks below depend on the shuttering alone.
        /// </summary>
        public static bool IsSingleSlabSpanApplicable(this LorvaraCMFModelData model)
        {
            return model.SpanData.SpanType == LorvaraCMFSpanType.SINGLESPAN && !model.ProfileData.PermanentShuttering;
        }

        public static bool IsEndSlabSpanApplicable(this LorvaraCMFModelData model)
        {
            return !model.ProfileData.PermanentShuttering;
        }

        public static bool IsLoadingDataApplicable(this LorvaraCMFModelData model)
        {
            return !model.ProfileData.PermanentShuttering;
        }

        /// <summary>
        /// The proportion-of-live-load, super-dead and fire inputs apply only under BS5950, while
        /// building category and slab continuity apply only under Eurocode.
        /// </summary>
        public static bool IsProportionOfLiveLoadApplicable(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.BS5950;
        }

        public static bool IsPsf_SDeadApplicable(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.BS5950;
        }

        public static bool IsPsf_FireApplicable(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.BS5950;
        }

        public static bool IsBuildingCategoryApplicable(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.Eurocode;
        }

        /// <summary>
        /// Looks the depth up by profile name in the shared resource helper instead of storing it
        /// on the model.
        /// </summary>
        public static double GetProfileDepth(this LorvaraCMFModelData model)
        {
            return CMFDataResources.LorvaraCMFResHelper.GetProfileDepth(model.ProfileData.Name);
        }

        /// <summary>
        /// Returns false whenever ApplyAddLoading is off, whatever loads exist. Otherwise it scans
        /// parallel, then perpendicular, then point loads and returns true at the first load with a
        /// non-zero super-dead or live component; width and thickness are ignored, and empty
        /// collections or all-zero loads give false.
        /// </summary>
        public static bool HasAppliedAddLoads(this LorvaraCMFModelData model)
        {
            if (!model.ApplyAddLoading)
                return false;

            foreach (LorvaraCMFParallelLoad addLoad in model.AdditionalParallelLoads)
            {
                if (addLoad.SuperDeadComponent != 0 || addLoad.LiveComponent != 0)
                    return true;
            }
            
            foreach (LorvaraCMFPerpendicularLoad addLoad in model.AdditionalPerpendicularLoads)
            {
                if (addLoad.SuperDeadComponent != 0 || addLoad.LiveComponent != 0)
                    return true;
            }

            foreach (LorvaraCMFPointLoad addLoad in model.AdditionalPointLoads)
            {
                if (addLoad.SuperDeadComponent != 0 || addLoad.LiveComponent != 0)
                    return true;
            }

            return false;
        }

        public static double GetMinConstLoad(this LorvaraCMFModelData model)
        {
            // Eurocode and any other non-BS code return this 1.5 unchanged.
            var minLimit = 1.5;

            if (model.DesignCode == LorvaraCMFDesignCode.BS5950)
            {
                // Minimum construction load (building or maintenance loads)
                double span = IsSpan2Applicable(model) ? 
                    Math.Max(model.SpanData.SpanLength1, model.SpanData.SpanLength2) : 
                    model.SpanData.SpanLength1;

                // The limit grows as the governing span shrinks: a span of 2.0 gives 4.5/2.0 =
                // 2.25; a span of 2.7 gives 1.666..., which is above 1.5 and is kept; a span of
                // 4.0 gives 1.125, so 1.5 wins. A double span uses the longer of its two lengths.
                // A zero span makes 4.5/span positive infinity, which Max then returns.
                minLimit = Math.Max(minLimit, 4.5 / span);
                // Rounds to two decimals using Math.Round's default rule, which sends midpoints to
                // the even digit, so 1.666... becomes 1.67; the 1.5 floor is already exact.
                minLimit = Math.Round(minLimit, 2);
            }
            return minLimit;
        }


        /// <summary>
        /// IsBS and IsEurocode each match one code only; a model with any other code is neither.
        /// </summary>
        public static bool IsBS(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.BS5950;
        }

        public static bool IsEurocode(this LorvaraCMFModelData model)
        {
            return model.DesignCode == LorvaraCMFDesignCode.Eurocode;
        }
    }

    /// <summary>
    /// A load set by a start distance and an end distance; nothing here requires the start to come
    /// before the end.
    /// </summary>
    public class LorvaraCMFParallelLoad : LorvaraCMFLoad
    {
        double _startDistance;
        double _endDistance;

        public double StartDistance
        {
            get { return _startDistance; }
            set { 
                _startDistance = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFParallelLoad>(s => s.StartDistance));
            }
        }

        public double EndDistance {
            get { return _endDistance; }
            set { 
                _endDistance = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFParallelLoad>(s => s.EndDistance));
            }
        }

        public override AdditionalLoadType Type
        {
            get { return AdditionalLoadType.Parallel; }
        }
    }
    /// <summary>
    /// A load placed at a single Location.
    /// </summary>
    public class LorvaraCMFPerpendicularLoad : LorvaraCMFLoad
    {
        double _location;
        public double Location
        {
            get { return _location; }
            set { 
                _location = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFPerpendicularLoad>(s => s.Location));
            }
        }

        public override AdditionalLoadType Type
        {
            get { return AdditionalLoadType.Perpendicular; }
        }
    }
    /// <summary>
    /// A load with both a Length and a Location.
    /// </summary>
    public class LorvaraCMFPointLoad : LorvaraCMFLoad
    {
        double _length;
        double _location;

        public double Length
        {
            get { return _length; }
            set { 
                _length = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFPointLoad>(s => s.Length));
            }
        }

        public double Location
        {
            get { return _location; }
            set { 
                _location = value;
                OnPropertyChanged(CMFShared.LorvaraReflectProUtil.GetProName<LorvaraCMFPointLoad>(s => s.Location));
            }
        }

        public override AdditionalLoadType Type
        {
            get { return AdditionalLoadType.Point; }
        }
    }

    /// <summary>
    /// The extension methods test PermanentShuttering with !, so its state decides whether the
    /// slab-span and loading inputs apply.
    /// </summary>
    public class LorvaraCMFProfileData
    {
        public string Name { get; set; }
        public string Grade { get; set; }
        public double Thk { get; set; }
        public LorvaraCMFPermanentShuttering PermanentShuttering { get; set; }
    }

    /// <summary>
    /// Owns the models; Details and EnvironmentSettings are created up front, while Name,
    /// CurVersion, Locale and DesignCode stay unset.
    /// </summary>
    public class LorvaraCMFProject
    {
        public LorvaraCMFProjectEnvironmentSettings EnvironmentSettings { get; set; }
        public ObservableCollection<LorvaraCMFModelData> Models { get; set; }
        public LorvaraCMFProject()
        {
            Models = new ObservableCollection<LorvaraCMFModelData>();
            Details = new LorvaraCMFDetails();
            EnvironmentSettings = new LorvaraCMFProjectEnvironmentSettings();
        }
        /// <summary>
        /// Counted over Models on every read; a model whose status is neither PASS nor FAIL, such
        /// as NONE, appears in neither count.
        /// </summary>
        public int PassedModels
        {
            get { return Models.Count(m => m.AnalysisStatus == LorvaraCMFAnalysisStatus.PASS); }
        }
        public int FailedModels
        {
            get { return Models.Count(m => m.AnalysisStatus == LorvaraCMFAnalysisStatus.FAIL); }
        }
        public LorvaraCMFCurVersion CurVersion { get; set; }
        public LorvaraCMFLocale Locale { get; set; }
        public LorvaraCMFDesignCode DesignCode { get; set; }
        public LorvaraCMFDetails Details { get; set; }
        public string Name { get; set; }
        public bool IsLoading { get; set; }
    }

    public class LorvaraCMFReinforcementData
    {
        public LorvaraCMFReinforcementType ReinforcementType { get; set; }
        public LorvaraCMFFibreDosage FibreDosage { get; set; }
        public LorvaraCMFFibreType FibreType { get; set; }
        public double MeshCover { get; set; }
        public double MeshYield { get; set; }
        public LorvaraCMFMeshType MeshType { get; set; }
        public LorvaraCMFMeshLayer MeshLayer { get; set; }
        public Boolean SlabEnabled { get; set; }
    }

    public class LorvaraCMFSlabData
    {
        public double DryDensity { get; set; }
        public double WetDensity { get; set; }
        public double Depth { get; set; }
        public double ModularRatio { get; set; }
        public LorvaraCMFConcreteType ConcreteType { get; set; }
        public LorvaraCMFConcreteGrade ConcreteGrade { get; set; }
        public LorvaraCMFSlabContinuity Continuity { get; set; }
    }
    /// <summary>
    /// EqualSpans is stored on its own; IsEqualSpan compares SpanLength1 and SpanLength2 and does
    /// not read it.
    /// </summary>
    public class LorvaraCMFSpanData
    {
        public LorvaraCMFSpanType SpanType { get; set; }
        public double SpanLength1 { get; set; }
        public double SpanLength2 { get; set; }
        public double SupportWidth { get; set; }
        public double DeckPropWidth { get; set; }
        public LorvaraCMFDeckProppingNumber DeckProppingNumber { get; set; }
        public Boolean EqualSpans { get; set; }
    }

    public class LorvaraCMFStudData
    {
        public LorvaraCMFAccountForStud StudAccount { get; set; }
        public LorvaraCMFStudDiameter Diameter { get; set; }
        public int Num { get; set; }
    }

    /// <summary>
    /// ConstLoad is a plain stored value; GetMinConstLoad computes the code minimum separately, and
    /// nothing here ties the two together.
    /// </summary>
    public class LorvaraCMFUDLLoadingData
    {
        public double ImposedLoad { get; set; }
        public double CeilingServices { get; set; }
        public double Finishes { get; set; }
        public double Partitions { get; set; }
        public double ScreedDepth { get; set; }
        public double ScreedDensity { get; set; }
        public double ConstLoad { get; set; }
    }
}
