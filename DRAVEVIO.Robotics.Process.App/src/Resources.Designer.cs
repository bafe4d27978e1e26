namespace DRAVEVIO.Robotics.Process.App
{
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAVEVIO.Robotics.Process.App.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AboutMachining {
            get {
                return ResourceManager.GetString("AboutMachining", resourceCulture);
            }
        }
        
        public static string ActivateLocalSettings {
            get {
                return ResourceManager.GetString("ActivateLocalSettings", resourceCulture);
            }
        }
        
        public static string ActiveTemplate {
            get {
                return ResourceManager.GetString("ActiveTemplate", resourceCulture);
            }
        }
        
        public static string ActiveWavePath {
            get {
                return ResourceManager.GetString("ActiveWavePath", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddNonProcessMoveAtBreakpoint {
            get {
                return ResourceManager.GetString("AddNonProcessMoveAtBreakpoint", resourceCulture);
            }
        }
        
        public static string AdjustedContactHeight {
            get {
                return ResourceManager.GetString("AdjustedContactHeight", resourceCulture);
            }
        }
        
        public static string ADVANCED_OPTION_AXIS_OFFSET {
            get {
                return ResourceManager.GetString("ADVANCED_OPTION_AXIS_OFFSET", resourceCulture);
            }
        }
        
        public static string ADVANCED_OPTION_AXIS_VECTOR {
            get {
                return ResourceManager.GetString("ADVANCED_OPTION_AXIS_VECTOR", resourceCulture);
            }
        }
        
        public static string ADVANCED_OPTION_AXIS4 {
            get {
                return ResourceManager.GetString("ADVANCED_OPTION_AXIS4", resourceCulture);
            }
        }
        
        public static string ADVANCED_OPTION_AXIS5 {
            get {
                return ResourceManager.GetString("ADVANCED_OPTION_AXIS5", resourceCulture);
            }
        }
        
        public static string ADVANCED_OPTION_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_OPTION_TITLE", resourceCulture);
            }
        }
        
        public static string AdvancedSettings {
            get {
                return ResourceManager.GetString("AdvancedSettings", resourceCulture);
            }
        }
        
        public static string After {
            get {
                return ResourceManager.GetString("After", resourceCulture);
            }
        }
        
        public static string AngleFromX {
            get {
                return ResourceManager.GetString("AngleFromX", resourceCulture);
            }
        }
        
        public static string AngleFromXdeg {
            get {
                return ResourceManager.GetString("AngleFromXdeg", resourceCulture);
            }
        }
        
        public static string AngleRangedeg {
            get {
                return ResourceManager.GetString("AngleRangedeg", resourceCulture);
            }
        }
        
        public static string AngleSetting {
            get {
                return ResourceManager.GetString("AngleSetting", resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string Approach {
            get {
                return ResourceManager.GetString("Approach", resourceCulture);
            }
        }
        
        public static string ApproachType {
            get {
                return ResourceManager.GetString("ApproachType", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheSelectedItems {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheSelectedItems", resourceCulture);
            }
        }
        
        public static string AroundAxis {
            get {
                return ResourceManager.GetString("AroundAxis", resourceCulture);
            }
        }
        
        public static string AutomaticOptimizer {
            get {
                return ResourceManager.GetString("AutomaticOptimizer", resourceCulture);
            }
        }
        
        public static string AutoZoomToPath {
            get {
                return ResourceManager.GetString("AutoZoomToPath", resourceCulture);
            }
        }
        
        public static string AvailableColumns {
            get {
                return ResourceManager.GetString("AvailableColumns", resourceCulture);
            }
        }
        
        public static string AvailableNameComponents {
            get {
                return ResourceManager.GetString("AvailableNameComponents", resourceCulture);
            }
        }
        
        public static string AxisRange180 {
            get {
                return ResourceManager.GetString("AxisRange180", resourceCulture);
            }
        }
        
        public static string AxisRange360 {
            get {
                return ResourceManager.GetString("AxisRange360", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        public static string Before {
            get {
                return ResourceManager.GetString("Before", resourceCulture);
            }
        }
        
        public static string BTN_CADMODEL_CAP {
            get {
                return ResourceManager.GetString("BTN_CADMODEL_CAP", resourceCulture);
            }
        }
        
        public static string BTN_CADMODEL_HLP {
            get {
                return ResourceManager.GetString("BTN_CADMODEL_HLP", resourceCulture);
            }
        }
        
        public static string BTN_CNCCODE_CAP {
            get {
                return ResourceManager.GetString("BTN_CNCCODE_CAP", resourceCulture);
            }
        }
        
        public static string BTN_CNCCODE_HLP {
            get {
                return ResourceManager.GetString("BTN_CNCCODE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_CNCTEMPLATE_CAP {
            get {
                return ResourceManager.GetString("BTN_CNCTEMPLATE_CAP", resourceCulture);
            }
        }
        
        public static string BTN_CNCTEMPLATE_HLP {
            get {
                return ResourceManager.GetString("BTN_CNCTEMPLATE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_CONVERT_CAP {
            get {
                return ResourceManager.GetString("BTN_CONVERT_CAP", resourceCulture);
            }
        }
        
        public static string BTN_CONVERT_GROUP_CAP {
            get {
                return ResourceManager.GetString("BTN_CONVERT_GROUP_CAP", resourceCulture);
            }
        }
        
        public static string BTN_CONVERT_HLP {
            get {
                return ResourceManager.GetString("BTN_CONVERT_HLP", resourceCulture);
            }
        }
        
        public static string BTN_DELETEALLPROGRAM_CAP {
            get {
                return ResourceManager.GetString("BTN_DELETEALLPROGRAM_CAP", resourceCulture);
            }
        }
        
        public static string BTN_DESIGNLAYOUT_CAP {
            get {
                return ResourceManager.GetString("BTN_DESIGNLAYOUT_CAP", resourceCulture);
            }
        }
        
        public static string BTN_DESIGNLAYOUT_HLP {
            get {
                return ResourceManager.GetString("BTN_DESIGNLAYOUT_HLP", resourceCulture);
            }
        }
        
        public static string BTN_DOWNLOAD_CAP {
            get {
                return ResourceManager.GetString("BTN_DOWNLOAD_CAP", resourceCulture);
            }
        }
        
        public static string BTN_DOWNLOAD_HLP {
            get {
                return ResourceManager.GetString("BTN_DOWNLOAD_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EDIT_PATH_CAP {
            get {
                return ResourceManager.GetString("BTN_EDIT_PATH_CAP", resourceCulture);
            }
        }
        
        public static string BTN_EDITCOLLISIONSET_CAP {
            get {
                return ResourceManager.GetString("BTN_EDITCOLLISIONSET_CAP", resourceCulture);
            }
        }
        
        public static string BTN_EDITCOLLISIONSET_HLP {
            get {
                return ResourceManager.GetString("BTN_EDITCOLLISIONSET_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EDITROBOTPATH_CAP {
            get {
                return ResourceManager.GetString("BTN_EDITROBOTPATH_CAP", resourceCulture);
            }
        }
        
        public static string BTN_EDITROBOTPATH_HLP {
            get {
                return ResourceManager.GetString("BTN_EDITROBOTPATH_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EDITSTATION_CAP {
            get {
                return ResourceManager.GetString("BTN_EDITSTATION_CAP", resourceCulture);
            }
        }
        
        public static string BTN_EDITSTATION_HLP {
            get {
                return ResourceManager.GetString("BTN_EDITSTATION_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EXPORT_HLP {
            get {
                return ResourceManager.GetString("BTN_EXPORT_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EXPORTSETTINGS_HLP {
            get {
                return ResourceManager.GetString("BTN_EXPORTSETTINGS_HLP", resourceCulture);
            }
        }
        
        public static string BTN_EXPORTTEMPLATE_CAP {
            get {
                return ResourceManager.GetString("BTN_EXPORTTEMPLATE_CAP", resourceCulture);
            }
        }
        
        public static string BTN_EXPORTTEMPLATE_HLP {
            get {
                return ResourceManager.GetString("BTN_EXPORTTEMPLATE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_FILES_CAP {
            get {
                return ResourceManager.GetString("BTN_FILES_CAP", resourceCulture);
            }
        }
        
        public static string BTN_HIDE_PATH_PREVIEW_ID {
            get {
                return ResourceManager.GetString("BTN_HIDE_PATH_PREVIEW_ID", resourceCulture);
            }
        }
        
        public static string BTN_IMPORT_CADDODEL {
            get {
                return ResourceManager.GetString("BTN_IMPORT_CADDODEL", resourceCulture);
            }
        }
        
        public static string BTN_LOADLAYOUT_CAP {
            get {
                return ResourceManager.GetString("BTN_LOADLAYOUT_CAP", resourceCulture);
            }
        }
        
        public static string BTN_LOADLAYOUT_HLP {
            get {
                return ResourceManager.GetString("BTN_LOADLAYOUT_HLP", resourceCulture);
            }
        }
        
        public static string BTN_LOCK_CAP {
            get {
                return ResourceManager.GetString("BTN_LOCK_CAP", resourceCulture);
            }
        }
        
        public static string BTN_MODIFY_START_POINT {
            get {
                return ResourceManager.GetString("BTN_MODIFY_START_POINT", resourceCulture);
            }
        }
        
        public static string BTN_OPTIMIZER_JOINT_CHART {
            get {
                return ResourceManager.GetString("BTN_OPTIMIZER_JOINT_CHART", resourceCulture);
            }
        }
        
        public static string BTN_RECALCULATE_ROBOTPATH_CAP {
            get {
                return ResourceManager.GetString("BTN_RECALCULATE_ROBOTPATH_CAP", resourceCulture);
            }
        }
        
        public static string BTN_RECALCULATE_ROBOTPATH_HLP {
            get {
                return ResourceManager.GetString("BTN_RECALCULATE_ROBOTPATH_HLP", resourceCulture);
            }
        }
        
        public static string BTN_REINTERPOLATION_CAP {
            get {
                return ResourceManager.GetString("BTN_REINTERPOLATION_CAP", resourceCulture);
            }
        }
        
        public static string BTN_REINTERPOLATION_HLP {
            get {
                return ResourceManager.GetString("BTN_REINTERPOLATION_HLP", resourceCulture);
            }
        }
        
        public static string BTN_SETTING_CAP {
            get {
                return ResourceManager.GetString("BTN_SETTING_CAP", resourceCulture);
            }
        }
        
        public static string BTN_SETWORKENVELOPE_CAP {
            get {
                return ResourceManager.GetString("BTN_SETWORKENVELOPE_CAP", resourceCulture);
            }
        }
        
        public static string BTN_SETWORKENVELOPE_HLP {
            get {
                return ResourceManager.GetString("BTN_SETWORKENVELOPE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_SHOWTOOLPATH_CAP {
            get {
                return ResourceManager.GetString("BTN_SHOWTOOLPATH_CAP", resourceCulture);
            }
        }
        
        public static string BTN_SIMULATE_GROUP_CAP {
            get {
                return ResourceManager.GetString("BTN_SIMULATE_GROUP_CAP", resourceCulture);
            }
        }
        
        public static string BTN_SIMULATE_HLP {
            get {
                return ResourceManager.GetString("BTN_SIMULATE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_TARGETCONFG_CAP {
            get {
                return ResourceManager.GetString("BTN_TARGETCONFG_CAP", resourceCulture);
            }
        }
        
        public static string BTN_TARGETCONFG_HLP {
            get {
                return ResourceManager.GetString("BTN_TARGETCONFG_HLP", resourceCulture);
            }
        }
        
        public static string BTN_TARGETCONFIG_HLP {
            get {
                return ResourceManager.GetString("BTN_TARGETCONFIG_HLP", resourceCulture);
            }
        }
        
        public static string BTN_TARGETOPTIMIZE_CAP {
            get {
                return ResourceManager.GetString("BTN_TARGETOPTIMIZE_CAP", resourceCulture);
            }
        }
        
        public static string BTN_TARGETOPTIMIZE_HLP {
            get {
                return ResourceManager.GetString("BTN_TARGETOPTIMIZE_HLP", resourceCulture);
            }
        }
        
        public static string BTN_TOOLBUILDER_CAP {
            get {
                return ResourceManager.GetString("BTN_TOOLBUILDER_CAP", resourceCulture);
            }
        }
        
        public static string BTN_TOOLBUILDER_HLP {
            get {
                return ResourceManager.GetString("BTN_TOOLBUILDER_HLP", resourceCulture);
            }
        }
        
        public static string BTN_TOOLSETUP_CAP {
            get {
                return ResourceManager.GetString("BTN_TOOLSETUP_CAP", resourceCulture);
            }
        }
        
        public static string BTN_TOOLSETUP_HLP {
            get {
                return ResourceManager.GetString("BTN_TOOLSETUP_HLP", resourceCulture);
            }
        }
        
        public static string BTN_UNLOCK_CAP {
            get {
                return ResourceManager.GetString("BTN_UNLOCK_CAP", resourceCulture);
            }
        }
        
        public static string BufferDistancemm {
            get {
                return ResourceManager.GetString("BufferDistancemm", resourceCulture);
            }
        }
        
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        public static string CalibrationExportResult {
            get {
                return ResourceManager.GetString("CalibrationExportResult", resourceCulture);
            }
        }
        
        public static string CalibrationList {
            get {
                return ResourceManager.GetString("CalibrationList", resourceCulture);
            }
        }
        
        public static string Calibrations {
            get {
                return ResourceManager.GetString("Calibrations", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CCW {
            get {
                return ResourceManager.GetString("CCW", resourceCulture);
            }
        }
        
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        public static string CheckHealModel {
            get {
                return ResourceManager.GetString("CheckHealModel", resourceCulture);
            }
        }
        
        public static string CheckingVersion {
            get {
                return ResourceManager.GetString("CheckingVersion", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloseSimulation {
            get {
                return ResourceManager.GetString("CloseSimulation", resourceCulture);
            }
        }
        
        public static string Collision {
            get {
                return ResourceManager.GetString("Collision", resourceCulture);
            }
        }
        
        public static string CollisionCheckTolerance {
            get {
                return ResourceManager.GetString("CollisionCheckTolerance", resourceCulture);
            }
        }
        
        public static string CollisionDetection {
            get {
                return ResourceManager.GetString("CollisionDetection", resourceCulture);
            }
        }
        
        public static string CollisionGroup1 {
            get {
                return ResourceManager.GetString("CollisionGroup1", resourceCulture);
            }
        }
        
        public static string CollisionGroup2 {
            get {
                return ResourceManager.GetString("CollisionGroup2", resourceCulture);
            }
        }
        
        public static string CollisionSet {
            get {
                return ResourceManager.GetString("CollisionSet", resourceCulture);
            }
        }
        
        public static string ColumnCH {
            get {
                return ResourceManager.GetString("ColumnCH", resourceCulture);
            }
        }
        
        public static string ColumnHD {
            get {
                return ResourceManager.GetString("ColumnHD", resourceCulture);
            }
        }
        
        public static string ColumnHL {
            get {
                return ResourceManager.GetString("ColumnHL", resourceCulture);
            }
        }
        
        public static string ColumnInstruction {
            get {
                return ResourceManager.GetString("ColumnInstruction", resourceCulture);
            }
        }
        
        public static string ColumnMCH {
            get {
                return ResourceManager.GetString("ColumnMCH", resourceCulture);
            }
        }
        
        public static string ColumnMotion {
            get {
                return ResourceManager.GetString("ColumnMotion", resourceCulture);
            }
        }
        
        public static string ColumnSpeed {
            get {
                return ResourceManager.GetString("ColumnSpeed", resourceCulture);
            }
        }
        
        public static string ColumnState {
            get {
                return ResourceManager.GetString("ColumnState", resourceCulture);
            }
        }
        
        public static string ColumnTD {
            get {
                return ResourceManager.GetString("ColumnTD", resourceCulture);
            }
        }
        
        public static string ColumnTL {
            get {
                return ResourceManager.GetString("ColumnTL", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmEdges {
            get {
                return ResourceManager.GetString("ConfirmEdges", resourceCulture);
            }
        }
        
        public static string ConsiderLargeJointChangeAsUnreachability {
            get {
                return ResourceManager.GetString("ConsiderLargeJointChangeAsUnreachability", resourceCulture);
            }
        }
        
        public static string ConsiderLargeJointChangeAsUnreachability_Tip {
            get {
                return ResourceManager.GetString("ConsiderLargeJointChangeAsUnreachability_Tip", resourceCulture);
            }
        }
        
        public static string ContactDiametermm {
            get {
                return ResourceManager.GetString("ContactDiametermm", resourceCulture);
            }
        }
        
        public static string ContactHeightmm {
            get {
                return ResourceManager.GetString("ContactHeightmm", resourceCulture);
            }
        }
        
        public static string ContactPath {
            get {
                return ResourceManager.GetString("ContactPath", resourceCulture);
            }
        }
        
        public static string ContactPosition {
            get {
                return ResourceManager.GetString("ContactPosition", resourceCulture);
            }
        }
        
        public static string Contents {
            get {
                return ResourceManager.GetString("Contents", resourceCulture);
            }
        }
        
        public static string CONTEXT_MENU_EDIT_PATH {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_EDIT_PATH", resourceCulture);
            }
        }
        
        public static string CONTEXT_MENU_IMPORT_CAD {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_IMPORT_CAD", resourceCulture);
            }
        }
        
        public static string CONTEXT_MENU_IMPORT_CNC {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_IMPORT_CNC", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string CONVERT_ADVANCED {
            get {
                return ResourceManager.GetString("CONVERT_ADVANCED", resourceCulture);
            }
        }
        
        public static string CONVERT_BASIC {
            get {
                return ResourceManager.GetString("CONVERT_BASIC", resourceCulture);
            }
        }
        
        public static string CONVERT_CALCULATION {
            get {
                return ResourceManager.GetString("CONVERT_CALCULATION", resourceCulture);
            }
        }
        
        public static string CONVERT_DISPLAY_UNSOLVED_TARGETS {
            get {
                return ResourceManager.GetString("CONVERT_DISPLAY_UNSOLVED_TARGETS", resourceCulture);
            }
        }
        
        public static string CONVERT_ERROR {
            get {
                return ResourceManager.GetString("CONVERT_ERROR", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT1 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT1", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT2 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT2", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT3 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT3", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT4 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT4", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT5 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT5", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINT6 {
            get {
                return ResourceManager.GetString("CONVERT_JOINT6", resourceCulture);
            }
        }
        
        public static string CONVERT_JOINTLIMIT {
            get {
                return ResourceManager.GetString("CONVERT_JOINTLIMIT", resourceCulture);
            }
        }
        
        public static string CONVERT_OPTIMIZE {
            get {
                return ResourceManager.GetString("CONVERT_OPTIMIZE", resourceCulture);
            }
        }
        
        public static string CONVERT_OUTOFREACH {
            get {
                return ResourceManager.GetString("CONVERT_OUTOFREACH", resourceCulture);
            }
        }
        
        public static string CONVERT_OVERTRAVEL {
            get {
                return ResourceManager.GetString("CONVERT_OVERTRAVEL", resourceCulture);
            }
        }
        
        public static string CONVERT_POSITIONER1 {
            get {
                return ResourceManager.GetString("CONVERT_POSITIONER1", resourceCulture);
            }
        }
        
        public static string CONVERT_RESAULT_FAILED_TARGET_INFO {
            get {
                return ResourceManager.GetString("CONVERT_RESAULT_FAILED_TARGET_INFO", resourceCulture);
            }
        }
        
        public static string CONVERT_RESAULT_SUCCESSFUL_TARGET_INFO {
            get {
                return ResourceManager.GetString("CONVERT_RESAULT_SUCCESSFUL_TARGET_INFO", resourceCulture);
            }
        }
        
        public static string CONVERT_RESULT_DYNAMICERROR {
            get {
                return ResourceManager.GetString("CONVERT_RESULT_DYNAMICERROR", resourceCulture);
            }
        }
        
        public static string CONVERT_RESULT_JOINTERROR {
            get {
                return ResourceManager.GetString("CONVERT_RESULT_JOINTERROR", resourceCulture);
            }
        }
        
        public static string CONVERT_RESULT_OUTREACH {
            get {
                return ResourceManager.GetString("CONVERT_RESULT_OUTREACH", resourceCulture);
            }
        }
        
        public static string CONVERT_RESULT_SOLVED {
            get {
                return ResourceManager.GetString("CONVERT_RESULT_SOLVED", resourceCulture);
            }
        }
        
        public static string CONVERT_RESULT_TOTAL {
            get {
                return ResourceManager.GetString("CONVERT_RESULT_TOTAL", resourceCulture);
            }
        }
        
        public static string CONVERT_SINGULARITY {
            get {
                return ResourceManager.GetString("CONVERT_SINGULARITY", resourceCulture);
            }
        }
        
        public static string CONVERT_TARGET_CONFIG_OPTI {
            get {
                return ResourceManager.GetString("CONVERT_TARGET_CONFIG_OPTI", resourceCulture);
            }
        }
        
        public static string CONVERT_TITLE {
            get {
                return ResourceManager.GetString("CONVERT_TITLE", resourceCulture);
            }
        }
        
        public static string CONVERT_UNDO {
            get {
                return ResourceManager.GetString("CONVERT_UNDO", resourceCulture);
            }
        }
        
        public static string CONVERT_WARNING_INFO {
            get {
                return ResourceManager.GetString("CONVERT_WARNING_INFO", resourceCulture);
            }
        }
        
        public static string CONVERT_WARNING_NOT_CONVERT {
            get {
                return ResourceManager.GetString("CONVERT_WARNING_NOT_CONVERT", resourceCulture);
            }
        }
        
        public static string CONVERT_WARNING_SETTING_OUT {
            get {
                return ResourceManager.GetString("CONVERT_WARNING_SETTING_OUT", resourceCulture);
            }
        }
        
        public static string CONVERT_WARNING_TITLE {
            get {
                return ResourceManager.GetString("CONVERT_WARNING_TITLE", resourceCulture);
            }
        }
        
        public static string CONVERT_WARNING_TOOL_WRONG {
            get {
                return ResourceManager.GetString("CONVERT_WARNING_TOOL_WRONG", resourceCulture);
            }
        }
        
        public static string CONVERT_WRISTFLIP {
            get {
                return ResourceManager.GetString("CONVERT_WRISTFLIP", resourceCulture);
            }
        }
        
        public static string ConvertToJoint {
            get {
                return ResourceManager.GetString("ConvertToJoint", resourceCulture);
            }
        }
        
        public static string ConvertToLinear {
            get {
                return ResourceManager.GetString("ConvertToLinear", resourceCulture);
            }
        }
        
        public static string COPY {
            get {
                return ResourceManager.GetString("COPY", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string CountxN {
            get {
                return ResourceManager.GetString("CountxN", resourceCulture);
            }
        }
        
        public static string CPP_HELP_CHM_FILE {
            get {
                return ResourceManager.GetString("CPP_HELP_CHM_FILE", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateCalibration {
            get {
                return ResourceManager.GetString("CreateCalibration", resourceCulture);
            }
        }
        
        public static string CreateCalibrationRobotHoldTool {
            get {
                return ResourceManager.GetString("CreateCalibrationRobotHoldTool", resourceCulture);
            }
        }
        
        public static string CreateCalibrationRobotHoldWorkObject {
            get {
                return ResourceManager.GetString("CreateCalibrationRobotHoldWorkObject", resourceCulture);
            }
        }
        
        public static string CreateGeometry {
            get {
                return ResourceManager.GetString("CreateGeometry", resourceCulture);
            }
        }
        
        public static string CreateOperation {
            get {
                return ResourceManager.GetString("CreateOperation", resourceCulture);
            }
        }
        
        public static string CreateProgramGroup {
            get {
                return ResourceManager.GetString("CreateProgramGroup", resourceCulture);
            }
        }
        
        public static string CreateTool {
            get {
                return ResourceManager.GetString("CreateTool", resourceCulture);
            }
        }
        
        public static string CreateWorkObject {
            get {
                return ResourceManager.GetString("CreateWorkObject", resourceCulture);
            }
        }
        
        public static string CURRENT_VERSION_NUMBER {
            get {
                return ResourceManager.GetString("CURRENT_VERSION_NUMBER", resourceCulture);
            }
        }
        
        public static string CurrentContactHeight {
            get {
                return ResourceManager.GetString("CurrentContactHeight", resourceCulture);
            }
        }
        
        public static string CustomizedCurve {
            get {
                return ResourceManager.GetString("CustomizedCurve", resourceCulture);
            }
        }
        
        public static string CW {
            get {
                return ResourceManager.GetString("CW", resourceCulture);
            }
        }
        
        public static string CylinderPlanes {
            get {
                return ResourceManager.GetString("CylinderPlanes", resourceCulture);
            }
        }
        
        public static string DefaultAxisRange {
            get {
                return ResourceManager.GetString("DefaultAxisRange", resourceCulture);
            }
        }
        
        public static string DefaultPathOptmizer {
            get {
                return ResourceManager.GetString("DefaultPathOptmizer", resourceCulture);
            }
        }
        
        public static string Degree {
            get {
                return ResourceManager.GetString("Degree", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Departing {
            get {
                return ResourceManager.GetString("Departing", resourceCulture);
            }
        }
        
        public static string DepartingType {
            get {
                return ResourceManager.GetString("DepartingType", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DETAIL_BEHAVIOR_COL {
            get {
                return ResourceManager.GetString("DETAIL_BEHAVIOR_COL", resourceCulture);
            }
        }
        
        public static string DETAIL_CNC_INSTRUCTION_COL {
            get {
                return ResourceManager.GetString("DETAIL_CNC_INSTRUCTION_COL", resourceCulture);
            }
        }
        
        public static string DETAIL_CNC_PARAMETER_COL {
            get {
                return ResourceManager.GetString("DETAIL_CNC_PARAMETER_COL", resourceCulture);
            }
        }
        
        public static string DETAIL_CNC_RULE_LIB {
            get {
                return ResourceManager.GetString("DETAIL_CNC_RULE_LIB", resourceCulture);
            }
        }
        
        public static string DETAIL_EXPORT_LIB {
            get {
                return ResourceManager.GetString("DETAIL_EXPORT_LIB", resourceCulture);
            }
        }
        
        public static string DETAIL_RAPID_PARAMMETER_COL {
            get {
                return ResourceManager.GetString("DETAIL_RAPID_PARAMMETER_COL", resourceCulture);
            }
        }
        
        public static string DETAIL_RAPID_ROUTINE_COL {
            get {
                return ResourceManager.GetString("DETAIL_RAPID_ROUTINE_COL", resourceCulture);
            }
        }
        
        public static string DETAIL_TITLE {
            get {
                return ResourceManager.GetString("DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string Directionmm {
            get {
                return ResourceManager.GetString("Directionmm", resourceCulture);
            }
        }
        
        public static string DirectionVectormm {
            get {
                return ResourceManager.GetString("DirectionVectormm", resourceCulture);
            }
        }
        
        public static string DontShowNextTime {
            get {
                return ResourceManager.GetString("DontShowNextTime", resourceCulture);
            }
        }
        
        public static string DontShowThisMessageOnStartup {
            get {
                return ResourceManager.GetString("DontShowThisMessageOnStartup", resourceCulture);
            }
        }
        
        public static string DownloadPage {
            get {
                return ResourceManager.GetString("DownloadPage", resourceCulture);
            }
        }
        
        public static string DoYouWantToDeleteTheWholeNodeIncludingItsChildren {
            get {
                return ResourceManager.GetString("DoYouWantToDeleteTheWholeNodeIncludingItsChildren", resourceCulture);
            }
        }
        
        public static string DynamicError {
            get {
                return ResourceManager.GetString("DynamicError", resourceCulture);
            }
        }
        
        public static string DynamicPreview {
            get {
                return ResourceManager.GetString("DynamicPreview", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditFeatureCurves {
            get {
                return ResourceManager.GetString("EditFeatureCurves", resourceCulture);
            }
        }
        
        public static string EditGeometry {
            get {
                return ResourceManager.GetString("EditGeometry", resourceCulture);
            }
        }
        
        public static string EditOperation {
            get {
                return ResourceManager.GetString("EditOperation", resourceCulture);
            }
        }
        
        public static string EditPath {
            get {
                return ResourceManager.GetString("EditPath", resourceCulture);
            }
        }
        
        public static string EditProgramGroup {
            get {
                return ResourceManager.GetString("EditProgramGroup", resourceCulture);
            }
        }
        
        public static string EditTool {
            get {
                return ResourceManager.GetString("EditTool", resourceCulture);
            }
        }
        
        public static string EditWorkObject {
            get {
                return ResourceManager.GetString("EditWorkObject", resourceCulture);
            }
        }
        
        public static string EnableTCPTrace {
            get {
                return ResourceManager.GetString("EnableTCPTrace", resourceCulture);
            }
        }
        
        public static string EndEvent {
            get {
                return ResourceManager.GetString("EndEvent", resourceCulture);
            }
        }
        
        public static string EndServiceMove {
            get {
                return ResourceManager.GetString("EndServiceMove", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ERROR_BOUNDARY_TXT {
            get {
                return ResourceManager.GetString("ERROR_BOUNDARY_TXT", resourceCulture);
            }
        }
        
        public static string ERROR_CAM_OBJECT_DUPLICATED_NAME {
            get {
                return ResourceManager.GetString("ERROR_CAM_OBJECT_DUPLICATED_NAME", resourceCulture);
            }
        }
        
        public static string ERROR_CAM_OBJECT_INVALID_APRLENGTH {
            get {
                return ResourceManager.GetString("ERROR_CAM_OBJECT_INVALID_APRLENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_CAM_OBJECT_INVALID_DEPLENGTH {
            get {
                return ResourceManager.GetString("ERROR_CAM_OBJECT_INVALID_DEPLENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_CAM_OBJECT_INVALID_NAME {
            get {
                return ResourceManager.GetString("ERROR_CAM_OBJECT_INVALID_NAME", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_CUSTOMIZED_INVALID_POINT {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_CUSTOMIZED_INVALID_POINT", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_CUSTOMIZED_NO_POINT_DEFINED {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_CUSTOMIZED_NO_POINT_DEFINED", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_EDGE_NO_EDGE_DEFINED {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_EDGE_NO_EDGE_DEFINED", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_INTERSECTION_INVALID_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_INTERSECTION_INVALID_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_INTERSECTION_INVALID_INTERVAL {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_INTERSECTION_INVALID_INTERVAL", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_INTERSECTION_NO_PLANE {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_INTERSECTION_NO_PLANE", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_NO_CUT_AREA {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_NO_CUT_AREA", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_NO_WORKOBJECT {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_NO_WORKOBJECT", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECT_NO_PROJECT_CURVE {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECT_NO_PROJECT_CURVE", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECTION_INVALID_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECTION_INVALID_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECTION_INVALID_INTERVAL {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECTION_INVALID_INTERVAL", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECTION_INVALID_LENGTH {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECTION_INVALID_LENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECTION_INVALID_VECTOR {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECTION_INVALID_VECTOR", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_PROJECTION_NO_PROJECT_CURVE {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_PROJECTION_NO_PROJECT_CURVE", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_UV_INVALID_INTERVAL {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_UV_INVALID_INTERVAL", resourceCulture);
            }
        }
        
        public static string ERROR_GEOMETRY_UV_INVALID_PARAMETER {
            get {
                return ResourceManager.GetString("ERROR_GEOMETRY_UV_INVALID_PARAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("ERROR_MESSAGE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_APPROACH_ANGLE_IS_INVALID {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_APPROACH_ANGLE_IS_INVALID", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_DEPARTING_ANGLE_IS_INVALID {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_DEPARTING_ANGLE_IS_INVALID", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_APPROACH_ARC_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_APPROACH_ARC_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_APPROACH_LENGTH {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_APPROACH_LENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_APPROACH_X_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_APPROACH_X_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_APPROACH_Y_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_APPROACH_Y_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_BUFFER_DISTANCE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_BUFFER_DISTANCE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_BUFFER_DISTANCE_2 {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_BUFFER_DISTANCE_2", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_CONTACT_AREA_HEIGHT {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_CONTACT_AREA_HEIGHT", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_CYCLE_TARGET {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_CYCLE_TARGET", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_DEPART_ARC_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_DEPART_ARC_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_DEPART_LENGTH {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_DEPART_LENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_DEPART_X_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_DEPART_X_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_DEPART_Y_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_DEPART_Y_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_INTERPOLATE_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_INTERPOLATE_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_INTERPOLATE_DISTANCE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_INTERPOLATE_DISTANCE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_LEAD_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_LEAD_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_SAFE_HEIGHT {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_SAFE_HEIGHT", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_TILT_ANGLE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_TILT_ANGLE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_TOOL_AXIS_VECTOR {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_TOOL_AXIS_VECTOR", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_INVALID_TORLERANCE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_INVALID_TORLERANCE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_NO_GEOMETRY_ENTITY {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_NO_GEOMETRY_ENTITY", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_NO_GEOMETRY_PARENT {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_NO_GEOMETRY_PARENT", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_NO_TOOL_PARENT {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_NO_TOOL_PARENT", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_NONPROCESS_LENGTH_SMALLER_THAN_BUFFER {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_NONPROCESS_LENGTH_SMALLER_THAN_BUFFER", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_NOT_EXPECTED_RANGE {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_NOT_EXPECTED_RANGE", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_FIXED {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_FIXED", resourceCulture);
            }
        }
        
        public static string ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_ROBOTHOLD {
            get {
                return ResourceManager.GetString("ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_ROBOTHOLD", resourceCulture);
            }
        }
        
        public static string ERROR_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("ERROR_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        public static string ERROR_OUTSIDE_REACH {
            get {
                return ResourceManager.GetString("ERROR_OUTSIDE_REACH", resourceCulture);
            }
        }
        
        public static string ERROR_SINGULARITY {
            get {
                return ResourceManager.GetString("ERROR_SINGULARITY", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CANNOT_BE_FACE_MACHINING {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CANNOT_BE_FACE_MACHINING", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CONTACT_DIAMETER_LESS_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CONTACT_DIAMETER_LESS_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_RADIUS {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_RADIUS", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_CONTACT_HEIGHT_SMALLER_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_CONTACT_HEIGHT_SMALLER_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_HOLDER_DIAMETER_SMALLER_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_HOLDER_DIAMETER_SMALLER_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_HOLDER_HEIGHT_SMALLER_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_HOLDER_HEIGHT_SMALLER_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_INVALID_TIP_HEIGHT {
            get {
                return ResourceManager.GetString("ERROR_TOOL_INVALID_TIP_HEIGHT", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_DIAMETER_LESS_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_DIAMETER_LESS_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_DIAMETER_SMALLER_THAN_MIN_CONTACT_DIAMETER {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_DIAMETER_SMALLER_THAN_MIN_CONTACT_DIAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_HEIGHT_LESS_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_HEIGHT_LESS_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_MAX_CONTACT_HEIGHT_SMALLER_THAN_MIN_CONTACT_HEIGHT {
            get {
                return ResourceManager.GetString("ERROR_TOOL_MAX_CONTACT_HEIGHT_SMALLER_THAN_MIN_CONTACT_HEIGHT", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_TIP_DIAMETER_BIGGER_THAN_HOLDER_DIAMETER {
            get {
                return ResourceManager.GetString("ERROR_TOOL_TIP_DIAMETER_BIGGER_THAN_HOLDER_DIAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_TIP_DIAMETER_LESS_THAN_HOLDER_DIAMETER {
            get {
                return ResourceManager.GetString("ERROR_TOOL_TIP_DIAMETER_LESS_THAN_HOLDER_DIAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_TIP_DIAMETER_SMALLER_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_TIP_DIAMETER_SMALLER_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_TIP_DIAMETER_TOO_SMALL {
            get {
                return ResourceManager.GetString("ERROR_TOOL_TIP_DIAMETER_TOO_SMALL", resourceCulture);
            }
        }
        
        public static string ERROR_TOOL_TIP_HEIGHT_SMALLER_THAN_ZERO {
            get {
                return ResourceManager.GetString("ERROR_TOOL_TIP_HEIGHT_SMALLER_THAN_ZERO", resourceCulture);
            }
        }
        
        public static string ErrorType {
            get {
                return ResourceManager.GetString("ErrorType", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string EXPORT_APPLY_USER_SPEED {
            get {
                return ResourceManager.GetString("EXPORT_APPLY_USER_SPEED", resourceCulture);
            }
        }
        
        public static string EXPORT_CHECKFORDER_CONTINUE {
            get {
                return ResourceManager.GetString("EXPORT_CHECKFORDER_CONTINUE", resourceCulture);
            }
        }
        
        public static string EXPORT_CHECKFORDER_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_CHECKFORDER_TITLE", resourceCulture);
            }
        }
        
        public static string EXPORT_CHECKFORDER_WORNING {
            get {
                return ResourceManager.GetString("EXPORT_CHECKFORDER_WORNING", resourceCulture);
            }
        }
        
        public static string EXPORT_MODULE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_MODULE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_OPEN_LOCATION {
            get {
                return ResourceManager.GetString("EXPORT_OPEN_LOCATION", resourceCulture);
            }
        }
        
        public static string EXPORT_PC_FOLDER {
            get {
                return ResourceManager.GetString("EXPORT_PC_FOLDER", resourceCulture);
            }
        }
        
        public static string EXPORT_RC_FOLDER {
            get {
                return ResourceManager.GetString("EXPORT_RC_FOLDER", resourceCulture);
            }
        }
        
        public static string EXPORT_RESULT_GROUP_TEXT {
            get {
                return ResourceManager.GetString("EXPORT_RESULT_GROUP_TEXT", resourceCulture);
            }
        }
        
        public static string EXPORT_RESULT_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_RESULT_TITLE", resourceCulture);
            }
        }
        
        public static string EXPORT_ROUTINE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_ROUTINE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_SETTING_DIALOG {
            get {
                return ResourceManager.GetString("EXPORT_SETTING_DIALOG", resourceCulture);
            }
        }
        
        public static string EXPORT_SETTING_GROUP {
            get {
                return ResourceManager.GetString("EXPORT_SETTING_GROUP", resourceCulture);
            }
        }
        
        public static string EXPORT_SHOW_TOOL {
            get {
                return ResourceManager.GetString("EXPORT_SHOW_TOOL", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_LEAX_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_LEAX_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_NAME {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_NAME_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_NAME_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_NAME_SAME {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_NAME_SAME", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_ORI_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_ORI_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_REAX_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_REAX_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_TCP_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_TCP_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_TITLE", resourceCulture);
            }
        }
        
        public static string EXPORT_SPEED_VALUE {
            get {
                return ResourceManager.GetString("EXPORT_SPEED_VALUE", resourceCulture);
            }
        }
        
        public static string EXPORT_SPLIT_MAX_LINE {
            get {
                return ResourceManager.GetString("EXPORT_SPLIT_MAX_LINE", resourceCulture);
            }
        }
        
        public static string EXPORT_SPLIT_MAX_SIZE {
            get {
                return ResourceManager.GetString("EXPORT_SPLIT_MAX_SIZE", resourceCulture);
            }
        }
        
        public static string EXPORT_SPLIT_OPERATION {
            get {
                return ResourceManager.GetString("EXPORT_SPLIT_OPERATION", resourceCulture);
            }
        }
        
        public static string EXPORT_SUBMODULE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_SUBMODULE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_SUBROUTINE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_SUBROUTINE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_TEMPLATE_GROUP_TEXT {
            get {
                return ResourceManager.GetString("EXPORT_TEMPLATE_GROUP_TEXT", resourceCulture);
            }
        }
        
        public static string EXPORT_TEMPLATE_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_TEMPLATE_TITLE", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_LAXIS_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_LAXIS_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_NAME {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_NAME", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_NAME_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_NAME_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_NAME_SAME {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_NAME_SAME", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_ORI_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_ORI_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_PATHEXI_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_PATHEXI_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_PATHORI_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_PATHORI_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_PATHTCP_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_PATHTCP_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_RAXIS_ERROR {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_RAXIS_ERROR", resourceCulture);
            }
        }
        
        public static string EXPORT_ZONE_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_TITLE", resourceCulture);
            }
        }
        
        public static string ExportFiles {
            get {
                return ResourceManager.GetString("ExportFiles", resourceCulture);
            }
        }
        
        public static string ExportFolder {
            get {
                return ResourceManager.GetString("ExportFolder", resourceCulture);
            }
        }
        
        public static string ExportGeometry {
            get {
                return ResourceManager.GetString("ExportGeometry", resourceCulture);
            }
        }
        
        public static string ExportImportTemplate {
            get {
                return ResourceManager.GetString("ExportImportTemplate", resourceCulture);
            }
        }
        
        public static string ExportImportTool {
            get {
                return ResourceManager.GetString("ExportImportTool", resourceCulture);
            }
        }
        
        public static string ExportRAPID {
            get {
                return ResourceManager.GetString("ExportRAPID", resourceCulture);
            }
        }
        
        public static string ExportRAPIDFBWRobotPath {
            get {
                return ResourceManager.GetString("ExportRAPIDFBWRobotPath", resourceCulture);
            }
        }
        
        public static string ExportRAPIDFBWSearchPath {
            get {
                return ResourceManager.GetString("ExportRAPIDFBWSearchPath", resourceCulture);
            }
        }
        
        public static string ExportSettings {
            get {
                return ResourceManager.GetString("ExportSettings", resourceCulture);
            }
        }
        
        public static string ExportSuccessfullyDone {
            get {
                return ResourceManager.GetString("ExportSuccessfullyDone", resourceCulture);
            }
        }
        
        public static string ExportTemplateLibrary {
            get {
                return ResourceManager.GetString("ExportTemplateLibrary", resourceCulture);
            }
        }
        
        public static string ExportToRWMFC {
            get {
                return ResourceManager.GetString("ExportToRWMFC", resourceCulture);
            }
        }
        
        public static string FaceMachining {
            get {
                return ResourceManager.GetString("FaceMachining", resourceCulture);
            }
        }
        
        public static string FILES_BUTTON_DETAIL {
            get {
                return ResourceManager.GetString("FILES_BUTTON_DETAIL", resourceCulture);
            }
        }
        
        public static string FILES_EXPORT_TEMPLATE_TEXT {
            get {
                return ResourceManager.GetString("FILES_EXPORT_TEMPLATE_TEXT", resourceCulture);
            }
        }
        
        public static string FILES_GCODE_TEMPLATE_LIB {
            get {
                return ResourceManager.GetString("FILES_GCODE_TEMPLATE_LIB", resourceCulture);
            }
        }
        
        public static string FILES_TITLE {
            get {
                return ResourceManager.GetString("FILES_TITLE", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FIRST_TARGET_NAME {
            get {
                return ResourceManager.GetString("FIRST_TARGET_NAME", resourceCulture);
            }
        }
        
        public static string FIXED_TOOL_ORIENTATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("FIXED_TOOL_ORIENTATION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string FixedAxis {
            get {
                return ResourceManager.GetString("FixedAxis", resourceCulture);
            }
        }
        
        public static string FolderMainFileName {
            get {
                return ResourceManager.GetString("FolderMainFileName", resourceCulture);
            }
        }
        
        public static string FOLLOW_PATH_DESCRIPTION {
            get {
                return ResourceManager.GetString("FOLLOW_PATH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string Frame {
            get {
                return ResourceManager.GetString("Frame", resourceCulture);
            }
        }
        
        public static string FrameHelp {
            get {
                return ResourceManager.GetString("FrameHelp", resourceCulture);
            }
        }
        
        public static string GCODE_TEMPLATE_LIB {
            get {
                return ResourceManager.GetString("GCODE_TEMPLATE_LIB", resourceCulture);
            }
        }
        
        public static string GCODE_TEMPLATE_TITLE {
            get {
                return ResourceManager.GetString("GCODE_TEMPLATE_TITLE", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string Geometry {
            get {
                return ResourceManager.GetString("Geometry", resourceCulture);
            }
        }
        
        public static string GlobalSpeedSettings {
            get {
                return ResourceManager.GetString("GlobalSpeedSettings", resourceCulture);
            }
        }
        
        public static string GROUP_LOCAL_RA_FEATURE {
            get {
                return ResourceManager.GetString("GROUP_LOCAL_RA_FEATURE", resourceCulture);
            }
        }
        
        public static string HasBeenExportedToModeling {
            get {
                return ResourceManager.GetString("HasBeenExportedToModeling", resourceCulture);
            }
        }
        
        public static string HasNoValidGeometry {
            get {
                return ResourceManager.GetString("HasNoValidGeometry", resourceCulture);
            }
        }
        
        public static string Heal {
            get {
                return ResourceManager.GetString("Heal", resourceCulture);
            }
        }
        
        public static string HealPart {
            get {
                return ResourceManager.GetString("HealPart", resourceCulture);
            }
        }
        
        public static string HealPartOperationPrompt {
            get {
                return ResourceManager.GetString("HealPartOperationPrompt", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HelpContents {
            get {
                return ResourceManager.GetString("HelpContents", resourceCulture);
            }
        }
        
        public static string HolderDiametermm {
            get {
                return ResourceManager.GetString("HolderDiametermm", resourceCulture);
            }
        }
        
        public static string HolderLengthmm {
            get {
                return ResourceManager.GetString("HolderLengthmm", resourceCulture);
            }
        }
        
        public static string HomePosition {
            get {
                return ResourceManager.GetString("HomePosition", resourceCulture);
            }
        }
        
        public static string IMPORT_4AXIS_PARA_HEAD {
            get {
                return ResourceManager.GetString("IMPORT_4AXIS_PARA_HEAD", resourceCulture);
            }
        }
        
        public static string IMPORT_4AXIS_PARA_TABLE {
            get {
                return ResourceManager.GetString("IMPORT_4AXIS_PARA_TABLE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_4TH_AXIS {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_4TH_AXIS", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_5TH_AXIS {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_5TH_AXIS", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_AXIS_ROTATION {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_AXIS_ROTATION", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_DUAL_HEAD {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_DUAL_HEAD", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_DUAL_TABLE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_DUAL_TABLE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_HEAD {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_HEAD", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_HEAD_TABLE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_HEAD_TABLE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_NOT_TCP_MODE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_NOT_TCP_MODE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_OTHER {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_OTHER", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_PLANE_ROTATION {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_PLANE_ROTATION", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_REVERSE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_REVERSE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_STANDARD {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_STANDARD", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_TABLE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_TABLE", resourceCulture);
            }
        }
        
        public static string IMPORT_5AXIS_PARA_TCP_MODE {
            get {
                return ResourceManager.GetString("IMPORT_5AXIS_PARA_TCP_MODE", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_5AXIS_MACHINE_PARAMETER {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_5AXIS_MACHINE_PARAMETER", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_NAME_SAME {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_NAME_SAME", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_OPTIONS {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_OPTIONS", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_RELATED_PARAS {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_RELATED_PARAS", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_SETTING {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_SETTING", resourceCulture);
            }
        }
        
        public static string IMPORT_CAMPARA_SUB_COORDINATE {
            get {
                return ResourceManager.GetString("IMPORT_CAMPARA_SUB_COORDINATE", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_DETAILED {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_DETAILED", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_ERROR", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_FAIL {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_FAIL", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_LINE {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_LINE", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_OVERVIEW {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_OVERVIEW", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_RESULT {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_RESULT", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_SUCCESSFULLY", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_THERE_ARE {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_THERE_ARE", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_UNSUPPORTED {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_UNSUPPORTED", resourceCulture);
            }
        }
        
        public static string IMPORT_CHECK_WARNING {
            get {
                return ResourceManager.GetString("IMPORT_CHECK_WARNING", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_CNC_CODE {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_CNC_CODE", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_CNC_FILE {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_CNC_FILE", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_FILTER_APT_FILE {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_FILTER_APT_FILE", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_FILTER_CNC_FILE {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_FILTER_CNC_FILE", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_FILTER_GCODE_FILE {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_FILTER_GCODE_FILE", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_MAX_POINTS {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_MAX_POINTS", resourceCulture);
            }
        }
        
        public static string IMPORT_INPUT_MIN_POINTS {
            get {
                return ResourceManager.GetString("IMPORT_INPUT_MIN_POINTS", resourceCulture);
            }
        }
        
        public static string IMPORT_TITLE {
            get {
                return ResourceManager.GetString("IMPORT_TITLE", resourceCulture);
            }
        }
        
        public static string ImportCADModel {
            get {
                return ResourceManager.GetString("ImportCADModel", resourceCulture);
            }
        }
        
        public static string InBetweenGroupName {
            get {
                return ResourceManager.GetString("InBetweenGroupName", resourceCulture);
            }
        }
        
        public static string InheritParentSettings {
            get {
                return ResourceManager.GetString("InheritParentSettings", resourceCulture);
            }
        }
        
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        public static string Instruction {
            get {
                return ResourceManager.GetString("Instruction", resourceCulture);
            }
        }
        
        public static string InstructionIndexCanNotBeRemoved {
            get {
                return ResourceManager.GetString("InstructionIndexCanNotBeRemoved", resourceCulture);
            }
        }
        
        public static string InstructionName {
            get {
                return ResourceManager.GetString("InstructionName", resourceCulture);
            }
        }
        
        public static string InstructionNameLengthLimitMessage {
            get {
                return ResourceManager.GetString("InstructionNameLengthLimitMessage", resourceCulture);
            }
        }
        
        public static string InternalTestVersionPrompt {
            get {
                return ResourceManager.GetString("InternalTestVersionPrompt", resourceCulture);
            }
        }
        
        public static string InterpolateCircleAsLinearMove {
            get {
                return ResourceManager.GetString("InterpolateCircleAsLinearMove", resourceCulture);
            }
        }
        
        public static string Interpolation {
            get {
                return ResourceManager.GetString("Interpolation", resourceCulture);
            }
        }
        
        public static string InterpolationSetting {
            get {
                return ResourceManager.GetString("InterpolationSetting", resourceCulture);
            }
        }
        
        public static string IntersectionPlanePreviewNote {
            get {
                return ResourceManager.GetString("IntersectionPlanePreviewNote", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string Intervalmm {
            get {
                return ResourceManager.GetString("Intervalmm", resourceCulture);
            }
        }
        
        public static string InvalidOverlappingRatio {
            get {
                return ResourceManager.GetString("InvalidOverlappingRatio", resourceCulture);
            }
        }
        
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        public static string Jog {
            get {
                return ResourceManager.GetString("Jog", resourceCulture);
            }
        }
        
        public static string JOG_ROBOT_FIRST {
            get {
                return ResourceManager.GetString("JOG_ROBOT_FIRST", resourceCulture);
            }
        }
        
        public static string Joint {
            get {
                return ResourceManager.GetString("Joint", resourceCulture);
            }
        }
        
        public static string JumpTo {
            get {
                return ResourceManager.GetString("JumpTo", resourceCulture);
            }
        }
        
        public static string LeadAngledeg {
            get {
                return ResourceManager.GetString("LeadAngledeg", resourceCulture);
            }
        }
        
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        public static string Lengthmm {
            get {
                return ResourceManager.GetString("Lengthmm", resourceCulture);
            }
        }
        
        public static string LiftTransferToSafePlane {
            get {
                return ResourceManager.GetString("LiftTransferToSafePlane", resourceCulture);
            }
        }
        
        public static string LineArray {
            get {
                return ResourceManager.GetString("LineArray", resourceCulture);
            }
        }
        
        public static string MachiningMethod {
            get {
                return ResourceManager.GetString("MachiningMethod", resourceCulture);
            }
        }
        
        public static string MachiningObjects {
            get {
                return ResourceManager.GetString("MachiningObjects", resourceCulture);
            }
        }
        
        public static string MainModuleName {
            get {
                return ResourceManager.GetString("MainModuleName", resourceCulture);
            }
        }
        
        public static string MainRoutineName {
            get {
                return ResourceManager.GetString("MainRoutineName", resourceCulture);
            }
        }
        
        public static string ManualOptimizer {
            get {
                return ResourceManager.GetString("ManualOptimizer", resourceCulture);
            }
        }
        
        public static string MaterialInside {
            get {
                return ResourceManager.GetString("MaterialInside", resourceCulture);
            }
        }
        
        public static string MaterialOutside {
            get {
                return ResourceManager.GetString("MaterialOutside", resourceCulture);
            }
        }
        
        public static string MaterialSide {
            get {
                return ResourceManager.GetString("MaterialSide", resourceCulture);
            }
        }
        
        public static string MaxAngledeg {
            get {
                return ResourceManager.GetString("MaxAngledeg", resourceCulture);
            }
        }
        
        public static string MaxLengthmm {
            get {
                return ResourceManager.GetString("MaxLengthmm", resourceCulture);
            }
        }
        
        public static string MaxTolerancemm {
            get {
                return ResourceManager.GetString("MaxTolerancemm", resourceCulture);
            }
        }
        
        public static string MenuBothPoint {
            get {
                return ResourceManager.GetString("MenuBothPoint", resourceCulture);
            }
        }
        
        public static string MenuCirPoint {
            get {
                return ResourceManager.GetString("MenuCirPoint", resourceCulture);
            }
        }
        
        public static string MenuConvert {
            get {
                return ResourceManager.GetString("MenuConvert", resourceCulture);
            }
        }
        
        public static string MenuConvertToJoint {
            get {
                return ResourceManager.GetString("MenuConvertToJoint", resourceCulture);
            }
        }
        
        public static string MenuConvertToLinear {
            get {
                return ResourceManager.GetString("MenuConvertToLinear", resourceCulture);
            }
        }
        
        public static string MenuCopy {
            get {
                return ResourceManager.GetString("MenuCopy", resourceCulture);
            }
        }
        
        public static string MenuCut {
            get {
                return ResourceManager.GetString("MenuCut", resourceCulture);
            }
        }
        
        public static string MenuDelete {
            get {
                return ResourceManager.GetString("MenuDelete", resourceCulture);
            }
        }
        
        public static string MenuInsertAbove {
            get {
                return ResourceManager.GetString("MenuInsertAbove", resourceCulture);
            }
        }
        
        public static string MenuInsertBelow {
            get {
                return ResourceManager.GetString("MenuInsertBelow", resourceCulture);
            }
        }
        
        public static string MenuJumpHome {
            get {
                return ResourceManager.GetString("MenuJumpHome", resourceCulture);
            }
        }
        
        public static string MenuPaste {
            get {
                return ResourceManager.GetString("MenuPaste", resourceCulture);
            }
        }
        
        public static string MenuRotateToolContact {
            get {
                return ResourceManager.GetString("MenuRotateToolContact", resourceCulture);
            }
        }
        
        public static string MenuSetPosition {
            get {
                return ResourceManager.GetString("MenuSetPosition", resourceCulture);
            }
        }
        
        public static string MenuSetSpeed {
            get {
                return ResourceManager.GetString("MenuSetSpeed", resourceCulture);
            }
        }
        
        public static string MenuSetToolContact {
            get {
                return ResourceManager.GetString("MenuSetToolContact", resourceCulture);
            }
        }
        
        public static string MenuSmoothPosition {
            get {
                return ResourceManager.GetString("MenuSmoothPosition", resourceCulture);
            }
        }
        
        public static string MenuSmoothRotationAroundToolContact {
            get {
                return ResourceManager.GetString("MenuSmoothRotationAroundToolContact", resourceCulture);
            }
        }
        
        public static string MenuSmoothToolAxis {
            get {
                return ResourceManager.GetString("MenuSmoothToolAxis", resourceCulture);
            }
        }
        
        public static string MenuSmoothToolContactHeight {
            get {
                return ResourceManager.GetString("MenuSmoothToolContactHeight", resourceCulture);
            }
        }
        
        public static string MenuSortBy {
            get {
                return ResourceManager.GetString("MenuSortBy", resourceCulture);
            }
        }
        
        public static string MenuSortByInstructionSequence {
            get {
                return ResourceManager.GetString("MenuSortByInstructionSequence", resourceCulture);
            }
        }
        
        public static string MenuSortBySpeedData {
            get {
                return ResourceManager.GetString("MenuSortBySpeedData", resourceCulture);
            }
        }
        
        public static string MenuToPoint {
            get {
                return ResourceManager.GetString("MenuToPoint", resourceCulture);
            }
        }
        
        public static string MESSAGE_TARGET_EXISTS {
            get {
                return ResourceManager.GetString("MESSAGE_TARGET_EXISTS", resourceCulture);
            }
        }
        
        public static string mm {
            get {
                return ResourceManager.GetString("mm", resourceCulture);
            }
        }
        
        public static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }
        
        public static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameComponent_InstructionIndex {
            get {
                return ResourceManager.GetString("NameComponent_InstructionIndex", resourceCulture);
            }
        }
        
        public static string NameComponent_Notice {
            get {
                return ResourceManager.GetString("NameComponent_Notice", resourceCulture);
            }
        }
        
        public static string NameComponent_OperationId {
            get {
                return ResourceManager.GetString("NameComponent_OperationId", resourceCulture);
            }
        }
        
        public static string NameComponent_OperationName {
            get {
                return ResourceManager.GetString("NameComponent_OperationName", resourceCulture);
            }
        }
        
        public static string NameComponent_ProcessType {
            get {
                return ResourceManager.GetString("NameComponent_ProcessType", resourceCulture);
            }
        }
        
        public static string NameComponent_ProgramId {
            get {
                return ResourceManager.GetString("NameComponent_ProgramId", resourceCulture);
            }
        }
        
        public static string NameComponent_ProgramName {
            get {
                return ResourceManager.GetString("NameComponent_ProgramName", resourceCulture);
            }
        }
        
        public static string NavigationTree {
            get {
                return ResourceManager.GetString("NavigationTree", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewVersionIsReady {
            get {
                return ResourceManager.GetString("NewVersionIsReady", resourceCulture);
            }
        }
        
        public static string NewVersionIsReadyDoYouWantToUpdate {
            get {
                return ResourceManager.GetString("NewVersionIsReadyDoYouWantToUpdate", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string No_ {
            get {
                return ResourceManager.GetString("No_", resourceCulture);
            }
        }
        
        public static string NO_ELEMENT_WARNING {
            get {
                return ResourceManager.GetString("NO_ELEMENT_WARNING", resourceCulture);
            }
        }
        
        public static string NoHelpFileFound {
            get {
                return ResourceManager.GetString("NoHelpFileFound", resourceCulture);
            }
        }
        
        public static string NoneError {
            get {
                return ResourceManager.GetString("NoneError", resourceCulture);
            }
        }
        
        public static string NonProcessMoveLibrary {
            get {
                return ResourceManager.GetString("NonProcessMoveLibrary", resourceCulture);
            }
        }
        
        public static string NonProcessMoveSetting {
            get {
                return ResourceManager.GetString("NonProcessMoveSetting", resourceCulture);
            }
        }
        
        public static string NonProcessMoveSpeed {
            get {
                return ResourceManager.GetString("NonProcessMoveSpeed", resourceCulture);
            }
        }
        
        public static string NoReleaseNotesFound {
            get {
                return ResourceManager.GetString("NoReleaseNotesFound", resourceCulture);
            }
        }
        
        public static string NotAllowedToChange {
            get {
                return ResourceManager.GetString("NotAllowedToChange", resourceCulture);
            }
        }
        
        public static string NoTutorialFileFound {
            get {
                return ResourceManager.GetString("NoTutorialFileFound", resourceCulture);
            }
        }
        
        public static string NoValidToolForCalculatingOverlappingRatio {
            get {
                return ResourceManager.GetString("NoValidToolForCalculatingOverlappingRatio", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OldVersionPrompt {
            get {
                return ResourceManager.GetString("OldVersionPrompt", resourceCulture);
            }
        }
        
        public static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        public static string OperationNavigationTree {
            get {
                return ResourceManager.GetString("OperationNavigationTree", resourceCulture);
            }
        }
        
        public static string Optimize {
            get {
                return ResourceManager.GetString("Optimize", resourceCulture);
            }
        }
        
        public static string Orientationdeg {
            get {
                return ResourceManager.GetString("Orientationdeg", resourceCulture);
            }
        }
        
        public static string Origin {
            get {
                return ResourceManager.GetString("Origin", resourceCulture);
            }
        }
        
        public static string Originmm {
            get {
                return ResourceManager.GetString("Originmm", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OvercutDistance {
            get {
                return ResourceManager.GetString("OvercutDistance", resourceCulture);
            }
        }
        
        public static string OverlappingRatio {
            get {
                return ResourceManager.GetString("OverlappingRatio", resourceCulture);
            }
        }
        
        public static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", resourceCulture);
            }
        }
        
        public static string OverwriteAllTargets {
            get {
                return ResourceManager.GetString("OverwriteAllTargets", resourceCulture);
            }
        }
        
        public static string ParallelPlanes {
            get {
                return ResourceManager.GetString("ParallelPlanes", resourceCulture);
            }
        }
        
        public static string ParameterRange {
            get {
                return ResourceManager.GetString("ParameterRange", resourceCulture);
            }
        }
        
        public static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        public static string PASTE {
            get {
                return ResourceManager.GetString("PASTE", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PATH_OPTIMIZER_ERROR_NOT_CONFIRMED {
            get {
                return ResourceManager.GetString("PATH_OPTIMIZER_ERROR_NOT_CONFIRMED", resourceCulture);
            }
        }
        
        public static string PATH_OPTIMIZER_ERROR_NOT_CONFIRMED_TITLE {
            get {
                return ResourceManager.GetString("PATH_OPTIMIZER_ERROR_NOT_CONFIRMED_TITLE", resourceCulture);
            }
        }
        
        public static string Path_Preview {
            get {
                return ResourceManager.GetString("Path_Preview", resourceCulture);
            }
        }
        
        public static string PathEditor {
            get {
                return ResourceManager.GetString("PathEditor", resourceCulture);
            }
        }
        
        public static string PathEditorTips {
            get {
                return ResourceManager.GetString("PathEditorTips", resourceCulture);
            }
        }
        
        public static string PathHelp {
            get {
                return ResourceManager.GetString("PathHelp", resourceCulture);
            }
        }
        
        public static string PathOptimize {
            get {
                return ResourceManager.GetString("PathOptimize", resourceCulture);
            }
        }
        
        public static string PathOptimizer {
            get {
                return ResourceManager.GetString("PathOptimizer", resourceCulture);
            }
        }
        
        public static string PathPreview {
            get {
                return ResourceManager.GetString("PathPreview", resourceCulture);
            }
        }
        
        public static string PathPreviewHelp {
            get {
                return ResourceManager.GetString("PathPreviewHelp", resourceCulture);
            }
        }
        
        public static string PathPreviewType {
            get {
                return ResourceManager.GetString("PathPreviewType", resourceCulture);
            }
        }
        
        public static string PathSetting {
            get {
                return ResourceManager.GetString("PathSetting", resourceCulture);
            }
        }
        
        public static string PathTools {
            get {
                return ResourceManager.GetString("PathTools", resourceCulture);
            }
        }
        
        public static string Pattern {
            get {
                return ResourceManager.GetString("Pattern", resourceCulture);
            }
        }
        
        public static string PleaseCreateOperationFirst {
            get {
                return ResourceManager.GetString("PleaseCreateOperationFirst", resourceCulture);
            }
        }
        
        public static string PleaseSelectAPartFirst {
            get {
                return ResourceManager.GetString("PleaseSelectAPartFirst", resourceCulture);
            }
        }
        
        public static string PleaseSelectGeometry {
            get {
                return ResourceManager.GetString("PleaseSelectGeometry", resourceCulture);
            }
        }
        
        public static string PleaseSelectProgramGroup {
            get {
                return ResourceManager.GetString("PleaseSelectProgramGroup", resourceCulture);
            }
        }
        
        public static string PleaseSelectValidGeometryFirst {
            get {
                return ResourceManager.GetString("PleaseSelectValidGeometryFirst", resourceCulture);
            }
        }
        
        public static string PleaseSelectValidOperationOrOperationGroup {
            get {
                return ResourceManager.GetString("PleaseSelectValidOperationOrOperationGroup", resourceCulture);
            }
        }
        
        public static string PleaseSelectValidWorkObjectFirst {
            get {
                return ResourceManager.GetString("PleaseSelectValidWorkObjectFirst", resourceCulture);
            }
        }
        
        public static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        public static string Point1mm {
            get {
                return ResourceManager.GetString("Point1mm", resourceCulture);
            }
        }
        
        public static string Point2mm {
            get {
                return ResourceManager.GetString("Point2mm", resourceCulture);
            }
        }
        
        public static string PointPosition {
            get {
                return ResourceManager.GetString("PointPosition", resourceCulture);
            }
        }
        
        public static string Polyline {
            get {
                return ResourceManager.GetString("Polyline", resourceCulture);
            }
        }
        
        public static string POP_CALIBRATION_CAP {
            get {
                return ResourceManager.GetString("POP_CALIBRATION_CAP", resourceCulture);
            }
        }
        
        public static string POP_CALIBRATION_HLP {
            get {
                return ResourceManager.GetString("POP_CALIBRATION_HLP", resourceCulture);
            }
        }
        
        public static string POP_CONVERT_CAP {
            get {
                return ResourceManager.GetString("POP_CONVERT_CAP", resourceCulture);
            }
        }
        
        public static string POP_CONVERT_HLP {
            get {
                return ResourceManager.GetString("POP_CONVERT_HLP", resourceCulture);
            }
        }
        
        public static string POP_EXPORT_CAP {
            get {
                return ResourceManager.GetString("POP_EXPORT_CAP", resourceCulture);
            }
        }
        
        public static string POP_EXPORT_HLP {
            get {
                return ResourceManager.GetString("POP_EXPORT_HLP", resourceCulture);
            }
        }
        
        public static string POP_IMPORT_CAP {
            get {
                return ResourceManager.GetString("POP_IMPORT_CAP", resourceCulture);
            }
        }
        
        public static string POP_IMPORT_HLP {
            get {
                return ResourceManager.GetString("POP_IMPORT_HLP", resourceCulture);
            }
        }
        
        public static string POP_OPTIONS_CAP {
            get {
                return ResourceManager.GetString("POP_OPTIONS_CAP", resourceCulture);
            }
        }
        
        public static string POP_OPTIONS_HLP {
            get {
                return ResourceManager.GetString("POP_OPTIONS_HLP", resourceCulture);
            }
        }
        
        public static string POP_PATHEDITOR_HLP {
            get {
                return ResourceManager.GetString("POP_PATHEDITOR_HLP", resourceCulture);
            }
        }
        
        public static string POP_SHOWWORKENVELOPE_CAP {
            get {
                return ResourceManager.GetString("POP_SHOWWORKENVELOPE_CAP", resourceCulture);
            }
        }
        
        public static string POP_SHOWWORKENVELOPE_HLP {
            get {
                return ResourceManager.GetString("POP_SHOWWORKENVELOPE_HLP", resourceCulture);
            }
        }
        
        public static string POP_SIMULATE_HLP {
            get {
                return ResourceManager.GetString("POP_SIMULATE_HLP", resourceCulture);
            }
        }
        
        public static string POP_STATION_CAP {
            get {
                return ResourceManager.GetString("POP_STATION_CAP", resourceCulture);
            }
        }
        
        public static string POP_STATION_HLP {
            get {
                return ResourceManager.GetString("POP_STATION_HLP", resourceCulture);
            }
        }
        
        public static string POP_TEST_CAP {
            get {
                return ResourceManager.GetString("POP_TEST_CAP", resourceCulture);
            }
        }
        
        public static string Positionmm {
            get {
                return ResourceManager.GetString("Positionmm", resourceCulture);
            }
        }
        
        public static string Preferences {
            get {
                return ResourceManager.GetString("Preferences", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string ProcessArea {
            get {
                return ResourceManager.GetString("ProcessArea", resourceCulture);
            }
        }
        
        public static string ProcessMoveSetting {
            get {
                return ResourceManager.GetString("ProcessMoveSetting", resourceCulture);
            }
        }
        
        public static string ProcessMoveSpeed {
            get {
                return ResourceManager.GetString("ProcessMoveSpeed", resourceCulture);
            }
        }
        
        public static string ProcessSetting {
            get {
                return ResourceManager.GetString("ProcessSetting", resourceCulture);
            }
        }
        
        public static string ProductInformation {
            get {
                return ResourceManager.GetString("ProductInformation", resourceCulture);
            }
        }
        
        public static string ProductInformationURL {
            get {
                return ResourceManager.GetString("ProductInformationURL", resourceCulture);
            }
        }
        
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }
        
        public static string PROGRESSBAR_TITLE_CONVERT {
            get {
                return ResourceManager.GetString("PROGRESSBAR_TITLE_CONVERT", resourceCulture);
            }
        }
        
        public static string PROGRESSBAR_TITLE_IMPORT {
            get {
                return ResourceManager.GetString("PROGRESSBAR_TITLE_IMPORT", resourceCulture);
            }
        }
        
        public static string QuickSimulation {
            get {
                return ResourceManager.GetString("QuickSimulation", resourceCulture);
            }
        }
        
        public static string QuickSimulationSpeed {
            get {
                return ResourceManager.GetString("QuickSimulationSpeed", resourceCulture);
            }
        }
        
        public static string Reachablity {
            get {
                return ResourceManager.GetString("Reachablity", resourceCulture);
            }
        }
        
        public static string Recalculate {
            get {
                return ResourceManager.GetString("Recalculate", resourceCulture);
            }
        }
        
        public static string RecalculateHelp {
            get {
                return ResourceManager.GetString("RecalculateHelp", resourceCulture);
            }
        }
        
        public static string Recommend {
            get {
                return ResourceManager.GetString("Recommend", resourceCulture);
            }
        }
        
        public static string Regenerate {
            get {
                return ResourceManager.GetString("Regenerate", resourceCulture);
            }
        }
        
        public static string RegenerateAll {
            get {
                return ResourceManager.GetString("RegenerateAll", resourceCulture);
            }
        }
        
        public static string RegenerateGeometry {
            get {
                return ResourceManager.GetString("RegenerateGeometry", resourceCulture);
            }
        }
        
        public static string RegeneratePath {
            get {
                return ResourceManager.GetString("RegeneratePath", resourceCulture);
            }
        }
        
        public static string RegenerationDone {
            get {
                return ResourceManager.GetString("RegenerationDone", resourceCulture);
            }
        }
        
        public static string REINTERPOLATION_OFFSET {
            get {
                return ResourceManager.GetString("REINTERPOLATION_OFFSET", resourceCulture);
            }
        }
        
        public static string REINTERPOLATION_OPTIMIZE {
            get {
                return ResourceManager.GetString("REINTERPOLATION_OPTIMIZE", resourceCulture);
            }
        }
        
        public static string REINTERPOLATION_SAME_LINE {
            get {
                return ResourceManager.GetString("REINTERPOLATION_SAME_LINE", resourceCulture);
            }
        }
        
        public static string REINTERPOLATION_TRAVELLENGTH {
            get {
                return ResourceManager.GetString("REINTERPOLATION_TRAVELLENGTH", resourceCulture);
            }
        }
        
        public static string REINTERPOLATION_UNDO {
            get {
                return ResourceManager.GetString("REINTERPOLATION_UNDO", resourceCulture);
            }
        }
        
        public static string ReleaseNotesFile {
            get {
                return ResourceManager.GetString("ReleaseNotesFile", resourceCulture);
            }
        }
        
        public static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }
        
        public static string ReloadInfo {
            get {
                return ResourceManager.GetString("ReloadInfo", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        public static string ReverseContactPoint {
            get {
                return ResourceManager.GetString("ReverseContactPoint", resourceCulture);
            }
        }
        
        public static string ReversePath {
            get {
                return ResourceManager.GetString("ReversePath", resourceCulture);
            }
        }
        
        public static string ReverseTheSelectedWire {
            get {
                return ResourceManager.GetString("ReverseTheSelectedWire", resourceCulture);
            }
        }
        
        public static string RIBBONGROUP_ADDITIONALTOOL_CAP {
            get {
                return ResourceManager.GetString("RIBBONGROUP_ADDITIONALTOOL_CAP", resourceCulture);
            }
        }
        
        public static string RIBBONGROUP_MAINPROCESS_CAP {
            get {
                return ResourceManager.GetString("RIBBONGROUP_MAINPROCESS_CAP", resourceCulture);
            }
        }
        
        public static string RIBBONGROUP_SUPPORTTOOL_CAP {
            get {
                return ResourceManager.GetString("RIBBONGROUP_SUPPORTTOOL_CAP", resourceCulture);
            }
        }
        
        public static string RIBBONGROUP_TEST_CAP {
            get {
                return ResourceManager.GetString("RIBBONGROUP_TEST_CAP", resourceCulture);
            }
        }
        
        public static string RobotPath {
            get {
                return ResourceManager.GetString("RobotPath", resourceCulture);
            }
        }
        
        public static string RotateAllTargetsAroundZAxis {
            get {
                return ResourceManager.GetString("RotateAllTargetsAroundZAxis", resourceCulture);
            }
        }
        
        public static string RotateAround {
            get {
                return ResourceManager.GetString("RotateAround", resourceCulture);
            }
        }
        
        public static string RotationDirection {
            get {
                return ResourceManager.GetString("RotationDirection", resourceCulture);
            }
        }
        
        public static string Rxdeg {
            get {
                return ResourceManager.GetString("Rxdeg", resourceCulture);
            }
        }
        
        public static string Rydeg {
            get {
                return ResourceManager.GetString("Rydeg", resourceCulture);
            }
        }
        
        public static string Rzdeg {
            get {
                return ResourceManager.GetString("Rzdeg", resourceCulture);
            }
        }
        
        public static string SafeHeightmm {
            get {
                return ResourceManager.GetString("SafeHeightmm", resourceCulture);
            }
        }
        
        public static string SafePath {
            get {
                return ResourceManager.GetString("SafePath", resourceCulture);
            }
        }
        
        public static string SafePathMaxDistanceInInterpolation {
            get {
                return ResourceManager.GetString("SafePathMaxDistanceInInterpolation", resourceCulture);
            }
        }
        
        public static string SafePathType {
            get {
                return ResourceManager.GetString("SafePathType", resourceCulture);
            }
        }
        
        public static string SafePlane {
            get {
                return ResourceManager.GetString("SafePlane", resourceCulture);
            }
        }
        
        public static string SafePlaneDefaultHeight {
            get {
                return ResourceManager.GetString("SafePlaneDefaultHeight", resourceCulture);
            }
        }
        
        public static string SafePlaneDefaultLengthOfWithdraw {
            get {
                return ResourceManager.GetString("SafePlaneDefaultLengthOfWithdraw", resourceCulture);
            }
        }
        
        public static string SafePlaneHeight {
            get {
                return ResourceManager.GetString("SafePlaneHeight", resourceCulture);
            }
        }
        
        public static string SafePlaneLengthOfWithdraw {
            get {
                return ResourceManager.GetString("SafePlaneLengthOfWithdraw", resourceCulture);
            }
        }
        
        public static string SafePlaneNormalDirection {
            get {
                return ResourceManager.GetString("SafePlaneNormalDirection", resourceCulture);
            }
        }
        
        public static string Schema {
            get {
                return ResourceManager.GetString("Schema", resourceCulture);
            }
        }
        
        public static string SeeWhatsNew {
            get {
                return ResourceManager.GetString("SeeWhatsNew", resourceCulture);
            }
        }
        
        public static string SELECT_TARGET_IN_LIST {
            get {
                return ResourceManager.GetString("SELECT_TARGET_IN_LIST", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectedColumns {
            get {
                return ResourceManager.GetString("SelectedColumns", resourceCulture);
            }
        }
        
        public static string SelectedCurve {
            get {
                return ResourceManager.GetString("SelectedCurve", resourceCulture);
            }
        }
        
        public static string SelectedEdges {
            get {
                return ResourceManager.GetString("SelectedEdges", resourceCulture);
            }
        }
        
        public static string SelectedFaces {
            get {
                return ResourceManager.GetString("SelectedFaces", resourceCulture);
            }
        }
        
        public static string SelectedNameComponents {
            get {
                return ResourceManager.GetString("SelectedNameComponents", resourceCulture);
            }
        }
        
        public static string SelectedTargets {
            get {
                return ResourceManager.GetString("SelectedTargets", resourceCulture);
            }
        }
        
        public static string SelectionMode {
            get {
                return ResourceManager.GetString("SelectionMode", resourceCulture);
            }
        }
        
        public static string SelectPart {
            get {
                return ResourceManager.GetString("SelectPart", resourceCulture);
            }
        }
        
        public static string SelectTemplate {
            get {
                return ResourceManager.GetString("SelectTemplate", resourceCulture);
            }
        }
        
        public static string ServiceEventLibrary {
            get {
                return ResourceManager.GetString("ServiceEventLibrary", resourceCulture);
            }
        }
        
        public static string ServiceMovesSetting {
            get {
                return ResourceManager.GetString("ServiceMovesSetting", resourceCulture);
            }
        }
        
        public static string SetPosition {
            get {
                return ResourceManager.GetString("SetPosition", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string ShapeDefinition {
            get {
                return ResourceManager.GetString("ShapeDefinition", resourceCulture);
            }
        }
        
        public static string ShowPath {
            get {
                return ResourceManager.GetString("ShowPath", resourceCulture);
            }
        }
        
        public static string ShowPreview {
            get {
                return ResourceManager.GetString("ShowPreview", resourceCulture);
            }
        }
        
        public static string SideMachining {
            get {
                return ResourceManager.GetString("SideMachining", resourceCulture);
            }
        }
        
        public static string Simulate {
            get {
                return ResourceManager.GetString("Simulate", resourceCulture);
            }
        }
        
        public static string SimulatePath {
            get {
                return ResourceManager.GetString("SimulatePath", resourceCulture);
            }
        }
        
        public static string Simulation {
            get {
                return ResourceManager.GetString("Simulation", resourceCulture);
            }
        }
        
        public static string SIMULATION_CLIENT_PATH_NUM {
            get {
                return ResourceManager.GetString("SIMULATION_CLIENT_PATH_NUM", resourceCulture);
            }
        }
        
        public static string SimulationMode {
            get {
                return ResourceManager.GetString("SimulationMode", resourceCulture);
            }
        }
        
        public static string SimulationModeHelp {
            get {
                return ResourceManager.GetString("SimulationModeHelp", resourceCulture);
            }
        }
        
        public static string SimulationParameters {
            get {
                return ResourceManager.GetString("SimulationParameters", resourceCulture);
            }
        }
        
        public static string SimulationParametersTip {
            get {
                return ResourceManager.GetString("SimulationParametersTip", resourceCulture);
            }
        }
        
        public static string SimulationSetting {
            get {
                return ResourceManager.GetString("SimulationSetting", resourceCulture);
            }
        }
        
        public static string SINGULARITY_J2 {
            get {
                return ResourceManager.GetString("SINGULARITY_J2", resourceCulture);
            }
        }
        
        public static string SINGULARITY_J3 {
            get {
                return ResourceManager.GetString("SINGULARITY_J3", resourceCulture);
            }
        }
        
        public static string SINGULARITY_J5 {
            get {
                return ResourceManager.GetString("SINGULARITY_J5", resourceCulture);
            }
        }
        
        public static string SmoothElement {
            get {
                return ResourceManager.GetString("SmoothElement", resourceCulture);
            }
        }
        
        public static string SpecifyArea {
            get {
                return ResourceManager.GetString("SpecifyArea", resourceCulture);
            }
        }
        
        public static string SpecifyBoundary {
            get {
                return ResourceManager.GetString("SpecifyBoundary", resourceCulture);
            }
        }
        
        public static string SpecifyCurve {
            get {
                return ResourceManager.GetString("SpecifyCurve", resourceCulture);
            }
        }
        
        public static string SpecifyCuttingPlane {
            get {
                return ResourceManager.GetString("SpecifyCuttingPlane", resourceCulture);
            }
        }
        
        public static string SpecifyEdge {
            get {
                return ResourceManager.GetString("SpecifyEdge", resourceCulture);
            }
        }
        
        public static string SpecifyFrame {
            get {
                return ResourceManager.GetString("SpecifyFrame", resourceCulture);
            }
        }
        
        public static string SpecifyPoints {
            get {
                return ResourceManager.GetString("SpecifyPoints", resourceCulture);
            }
        }
        
        public static string SpecifyProcessArea {
            get {
                return ResourceManager.GetString("SpecifyProcessArea", resourceCulture);
            }
        }
        
        public static string SpecifyProjectCurve {
            get {
                return ResourceManager.GetString("SpecifyProjectCurve", resourceCulture);
            }
        }
        
        public static string SpecifyProjectVector {
            get {
                return ResourceManager.GetString("SpecifyProjectVector", resourceCulture);
            }
        }
        
        public static string SpecifyUVParameter {
            get {
                return ResourceManager.GetString("SpecifyUVParameter", resourceCulture);
            }
        }
        
        public static string SpecifyVector {
            get {
                return ResourceManager.GetString("SpecifyVector", resourceCulture);
            }
        }
        
        public static string Speed {
            get {
                return ResourceManager.GetString("Speed", resourceCulture);
            }
        }
        
        public static string SpeedFast {
            get {
                return ResourceManager.GetString("SpeedFast", resourceCulture);
            }
        }
        
        public static string SpeedFastest {
            get {
                return ResourceManager.GetString("SpeedFastest", resourceCulture);
            }
        }
        
        public static string SpeedHelp {
            get {
                return ResourceManager.GetString("SpeedHelp", resourceCulture);
            }
        }
        
        public static string SpeedInfo {
            get {
                return ResourceManager.GetString("SpeedInfo", resourceCulture);
            }
        }
        
        public static string SpeedLeax {
            get {
                return ResourceManager.GetString("SpeedLeax", resourceCulture);
            }
        }
        
        public static string SpeedNormal {
            get {
                return ResourceManager.GetString("SpeedNormal", resourceCulture);
            }
        }
        
        public static string SpeedOri {
            get {
                return ResourceManager.GetString("SpeedOri", resourceCulture);
            }
        }
        
        public static string SpeedReax {
            get {
                return ResourceManager.GetString("SpeedReax", resourceCulture);
            }
        }
        
        public static string SpeedSlow {
            get {
                return ResourceManager.GetString("SpeedSlow", resourceCulture);
            }
        }
        
        public static string SpeedSlowest {
            get {
                return ResourceManager.GetString("SpeedSlowest", resourceCulture);
            }
        }
        
        public static string SpeedTCP {
            get {
                return ResourceManager.GetString("SpeedTCP", resourceCulture);
            }
        }
        
        public static string Spline {
            get {
                return ResourceManager.GetString("Spline", resourceCulture);
            }
        }
        
        public static string SplitTheSelectedWire {
            get {
                return ResourceManager.GetString("SplitTheSelectedWire", resourceCulture);
            }
        }
        
        public static string SplittingMethod {
            get {
                return ResourceManager.GetString("SplittingMethod", resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string StartEvent {
            get {
                return ResourceManager.GetString("StartEvent", resourceCulture);
            }
        }
        
        public static string StartServiceMove {
            get {
                return ResourceManager.GetString("StartServiceMove", resourceCulture);
            }
        }
        
        public static string StartSimplePathSimulation {
            get {
                return ResourceManager.GetString("StartSimplePathSimulation", resourceCulture);
            }
        }
        
        public static string StartSimulation {
            get {
                return ResourceManager.GetString("StartSimulation", resourceCulture);
            }
        }
        
        public static string StaticError {
            get {
                return ResourceManager.GetString("StaticError", resourceCulture);
            }
        }
        
        public static string STATION_EXTERNAL_AXIS {
            get {
                return ResourceManager.GetString("STATION_EXTERNAL_AXIS", resourceCulture);
            }
        }
        
        public static string STATION_ROBOT {
            get {
                return ResourceManager.GetString("STATION_ROBOT", resourceCulture);
            }
        }
        
        public static string STATION_TITLE {
            get {
                return ResourceManager.GetString("STATION_TITLE", resourceCulture);
            }
        }
        
        public static string STATION_TOOL {
            get {
                return ResourceManager.GetString("STATION_TOOL", resourceCulture);
            }
        }
        
        public static string STATION_TRACK {
            get {
                return ResourceManager.GetString("STATION_TRACK", resourceCulture);
            }
        }
        
        public static string STATION_WORKOBJECT {
            get {
                return ResourceManager.GetString("STATION_WORKOBJECT", resourceCulture);
            }
        }
        
        public static string Stepdeg {
            get {
                return ResourceManager.GetString("Stepdeg", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string StopSimulation {
            get {
                return ResourceManager.GetString("StopSimulation", resourceCulture);
            }
        }
        
        public static string StopWhenCollision {
            get {
                return ResourceManager.GetString("StopWhenCollision", resourceCulture);
            }
        }
        
        public static string SUB_COORDINATE_SETTING_TITLE {
            get {
                return ResourceManager.GetString("SUB_COORDINATE_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string Successful {
            get {
                return ResourceManager.GetString("Successful", resourceCulture);
            }
        }
        
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        public static string TARGET_CONFIG_TAG {
            get {
                return ResourceManager.GetString("TARGET_CONFIG_TAG", resourceCulture);
            }
        }
        
        public static string TARGET_PAGE2_SOLVABILITY {
            get {
                return ResourceManager.GetString("TARGET_PAGE2_SOLVABILITY", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_AXIS_SETTING {
            get {
                return ResourceManager.GetString("TARGETCONFIG_AXIS_SETTING", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_EXTERNAL_AXIS {
            get {
                return ResourceManager.GetString("TARGETCONFIG_EXTERNAL_AXIS", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_NO_ROBOT_PATH_WARNING {
            get {
                return ResourceManager.GetString("TARGETCONFIG_NO_ROBOT_PATH_WARNING", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_NO_TARGET_WARNING {
            get {
                return ResourceManager.GetString("TARGETCONFIG_NO_TARGET_WARNING", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_OK {
            get {
                return ResourceManager.GetString("TARGETCONFIG_OK", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_ARM {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_ARM", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_BEHIND {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_BEHIND", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_DOWN {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_DOWN", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_ELBOW {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_ELBOW", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_FRONT {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_FRONT", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_NEGATIVE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_NEGATIVE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_POSITIVE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_POSITIVE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_UP {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_UP", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE1_WRIST {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE1_WRIST", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_ANGLE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_ANGLE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_FIX {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_FIX", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_FOLLOWPATH {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_FOLLOWPATH", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_NOZ {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_NOZ", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_ROTATION {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_ROTATION", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_TYPE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_TYPE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_PAGE2_WITHZ {
            get {
                return ResourceManager.GetString("TARGETCONFIG_PAGE2_WITHZ", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_FIXED {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_FIXED", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_INDEX {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_INDEX", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_ORIENTATION {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_ORIENTATION", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_POSITION {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_POSITION", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_TOOL {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_TOOL", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_POSITIONER_TOTARYTYPE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_POSITIONER_TOTARYTYPE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_ROBOT_CONFIGURATION {
            get {
                return ResourceManager.GetString("TARGETCONFIG_ROBOT_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_DISTANCE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_DISTANCE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_END_OFFSET {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_END_OFFSET", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_FIXED {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_FIXED", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_OFFSET {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_OFFSET", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_PROJECTION {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_PROJECTION", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_RETURN_VALVE {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_RETURN_VALVE", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_START_OFFSET {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_START_OFFSET", resourceCulture);
            }
        }
        
        public static string TARGETCONFIG_TRACK_STRATEGY {
            get {
                return ResourceManager.GetString("TARGETCONFIG_TRACK_STRATEGY", resourceCulture);
            }
        }
        
        public static string TargetConfiguration {
            get {
                return ResourceManager.GetString("TargetConfiguration", resourceCulture);
            }
        }
        
        public static string TargetReachability {
            get {
                return ResourceManager.GetString("TargetReachability", resourceCulture);
            }
        }
        
        public static string TargetStatus {
            get {
                return ResourceManager.GetString("TargetStatus", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string Teach {
            get {
                return ResourceManager.GetString("Teach", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string TemplateExportSucceed {
            get {
                return ResourceManager.GetString("TemplateExportSucceed", resourceCulture);
            }
        }
        
        public static string TheCurrentVersionIsTheLatest {
            get {
                return ResourceManager.GetString("TheCurrentVersionIsTheLatest", resourceCulture);
            }
        }
        
        public static string ThePointIsBasedOnGeometryWobj {
            get {
                return ResourceManager.GetString("ThePointIsBasedOnGeometryWobj", resourceCulture);
            }
        }
        
        public static string ThereIsNoOperationUnderTheSelectedProgramGroup {
            get {
                return ResourceManager.GetString("ThereIsNoOperationUnderTheSelectedProgramGroup", resourceCulture);
            }
        }
        
        public static string TheSelectedOperationHasErrors {
            get {
                return ResourceManager.GetString("TheSelectedOperationHasErrors", resourceCulture);
            }
        }
        
        public static string TheTemplateWithSameNameAlreadyExists {
            get {
                return ResourceManager.GetString("TheTemplateWithSameNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string THIS_ADDIN_CAP {
            get {
                return ResourceManager.GetString("THIS_ADDIN_CAP", resourceCulture);
            }
        }
        
        public static string TiltAngledeg {
            get {
                return ResourceManager.GetString("TiltAngledeg", resourceCulture);
            }
        }
        
        public static string Tip_DeleteSelectedFace {
            get {
                return ResourceManager.GetString("Tip_DeleteSelectedFace", resourceCulture);
            }
        }
        
        public static string Tip_SupportRectangleSelection {
            get {
                return ResourceManager.GetString("Tip_SupportRectangleSelection", resourceCulture);
            }
        }
        
        public static string TipDiametermm {
            get {
                return ResourceManager.GetString("TipDiametermm", resourceCulture);
            }
        }
        
        public static string TipLengthmm {
            get {
                return ResourceManager.GetString("TipLengthmm", resourceCulture);
            }
        }
        
        public static string TitlePathEditor {
            get {
                return ResourceManager.GetString("TitlePathEditor", resourceCulture);
            }
        }
        
        public static string Tolerancemm {
            get {
                return ResourceManager.GetString("Tolerancemm", resourceCulture);
            }
        }
        
        public static string Tool {
            get {
                return ResourceManager.GetString("Tool", resourceCulture);
            }
        }
        
        public static string ToolAxis {
            get {
                return ResourceManager.GetString("ToolAxis", resourceCulture);
            }
        }
        
        public static string ToolAxisSetting {
            get {
                return ResourceManager.GetString("ToolAxisSetting", resourceCulture);
            }
        }
        
        public static string Tooldata {
            get {
                return ResourceManager.GetString("Tooldata", resourceCulture);
            }
        }
        
        public static string ToolLibrary {
            get {
                return ResourceManager.GetString("ToolLibrary", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_ACTIVE_TOOL {
            get {
                return ResourceManager.GetString("TOOLSETUP_ACTIVE_TOOL", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_GROUP {
            get {
                return ResourceManager.GetString("TOOLSETUP_GROUP", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_INFO1 {
            get {
                return ResourceManager.GetString("TOOLSETUP_INFO1", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_INFO2 {
            get {
                return ResourceManager.GetString("TOOLSETUP_INFO2", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_INFO3 {
            get {
                return ResourceManager.GetString("TOOLSETUP_INFO3", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_PREVIEW_TRC {
            get {
                return ResourceManager.GetString("TOOLSETUP_PREVIEW_TRC", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_ROBOT_TOOL {
            get {
                return ResourceManager.GetString("TOOLSETUP_ROBOT_TOOL", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_ROBOT_TOOL_DIAMETER {
            get {
                return ResourceManager.GetString("TOOLSETUP_ROBOT_TOOL_DIAMETER", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_TOOL_NUMBER {
            get {
                return ResourceManager.GetString("TOOLSETUP_TOOL_NUMBER", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_TOOL_RADIUS {
            get {
                return ResourceManager.GetString("TOOLSETUP_TOOL_RADIUS", resourceCulture);
            }
        }
        
        public static string TOOLSETUP_TOOLDATA_NULL {
            get {
                return ResourceManager.GetString("TOOLSETUP_TOOLDATA_NULL", resourceCulture);
            }
        }
        
        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        public static string TransferType {
            get {
                return ResourceManager.GetString("TransferType", resourceCulture);
            }
        }
        
        public static string TreeColumn_ID {
            get {
                return ResourceManager.GetString("TreeColumn_ID", resourceCulture);
            }
        }
        
        public static string TreeColumn_Object {
            get {
                return ResourceManager.GetString("TreeColumn_Object", resourceCulture);
            }
        }
        
        public static string TreeColumn_Reachability {
            get {
                return ResourceManager.GetString("TreeColumn_Reachability", resourceCulture);
            }
        }
        
        public static string TreeColumn_TargetNumber {
            get {
                return ResourceManager.GetString("TreeColumn_TargetNumber", resourceCulture);
            }
        }
        
        public static string TREENODE_OPERATION {
            get {
                return ResourceManager.GetString("TREENODE_OPERATION", resourceCulture);
            }
        }
        
        public static string TREENODE_PROGRAMGROUP {
            get {
                return ResourceManager.GetString("TREENODE_PROGRAMGROUP", resourceCulture);
            }
        }
        
        public static string TREENODE_PROP_EXPORT {
            get {
                return ResourceManager.GetString("TREENODE_PROP_EXPORT", resourceCulture);
            }
        }
        
        public static string TREENODE_PROP_STATION {
            get {
                return ResourceManager.GetString("TREENODE_PROP_STATION", resourceCulture);
            }
        }
        
        public static string TREENODE_PROP_TARGET {
            get {
                return ResourceManager.GetString("TREENODE_PROP_TARGET", resourceCulture);
            }
        }
        
        public static string TREENODE_PROP_TEMPLATES {
            get {
                return ResourceManager.GetString("TREENODE_PROP_TEMPLATES", resourceCulture);
            }
        }
        
        public static string TREENODE_PROP_TOOLSETUP {
            get {
                return ResourceManager.GetString("TREENODE_PROP_TOOLSETUP", resourceCulture);
            }
        }
        
        public static string TREENODE_PROPERTIES {
            get {
                return ResourceManager.GetString("TREENODE_PROPERTIES", resourceCulture);
            }
        }
        
        public static string TREENODE_ROBOTGROUP {
            get {
                return ResourceManager.GetString("TREENODE_ROBOTGROUP", resourceCulture);
            }
        }
        
        public static string TREENODE_ROBOTPATH {
            get {
                return ResourceManager.GetString("TREENODE_ROBOTPATH", resourceCulture);
            }
        }
        
        public static string TREENODE_TOOLING {
            get {
                return ResourceManager.GetString("TREENODE_TOOLING", resourceCulture);
            }
        }
        
        public static string TREENODE_TOOLPATH {
            get {
                return ResourceManager.GetString("TREENODE_TOOLPATH", resourceCulture);
            }
        }
        
        public static string Tutorials {
            get {
                return ResourceManager.GetString("Tutorials", resourceCulture);
            }
        }
        
        public static string TutorialsPdfPath {
            get {
                return ResourceManager.GetString("TutorialsPdfPath", resourceCulture);
            }
        }
        
        public static string TXT_ALLSUPPORTEDFILES {
            get {
                return ResourceManager.GetString("TXT_ALLSUPPORTEDFILES", resourceCulture);
            }
        }
        
        public static string TXT_ASSEMBLY_VERSION_PREFIX {
            get {
                return ResourceManager.GetString("TXT_ASSEMBLY_VERSION_PREFIX", resourceCulture);
            }
        }
        
        public static string TXT_ASSEMBLY_VERSION_SUFFIX {
            get {
                return ResourceManager.GetString("TXT_ASSEMBLY_VERSION_SUFFIX", resourceCulture);
            }
        }
        
        public static string TXT_CAM_CONVERTER_VERSION_PREFIX {
            get {
                return ResourceManager.GetString("TXT_CAM_CONVERTER_VERSION_PREFIX", resourceCulture);
            }
        }
        
        public static string TXT_CheckAsBefore {
            get {
                return ResourceManager.GetString("TXT_CheckAsBefore", resourceCulture);
            }
        }
        
        public static string TXT_CheckNewTargt {
            get {
                return ResourceManager.GetString("TXT_CheckNewTargt", resourceCulture);
            }
        }
        
        public static string TXT_EXPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("TXT_EXPORT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TXT_FILES {
            get {
                return ResourceManager.GetString("TXT_FILES", resourceCulture);
            }
        }
        
        public static string TXT_ILLUSTRATION {
            get {
                return ResourceManager.GetString("TXT_ILLUSTRATION", resourceCulture);
            }
        }
        
        public static string TXT_IMPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("TXT_IMPORT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_EMPTYSTRING {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_EMPTYSTRING", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_FORMATERROR {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_FORMATERROR", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_INVALID_RAPID_NAME {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_INVALID_RAPID_NAME", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_INVALIDCHAR {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_INVALIDCHAR", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_INVALIDCHAR1 {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_INVALIDCHAR1", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_TOOLONG {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_TOOLONG", resourceCulture);
            }
        }
        
        public static string TXT_INVALIDINPUTERROR_UNKNOWN {
            get {
                return ResourceManager.GetString("TXT_INVALIDINPUTERROR_UNKNOWN", resourceCulture);
            }
        }
        
        public static string TXT_LICENSE_INVALID {
            get {
                return ResourceManager.GetString("TXT_LICENSE_INVALID", resourceCulture);
            }
        }
        
        public static string TXT_LICENSE_VALID_UNTIL {
            get {
                return ResourceManager.GetString("TXT_LICENSE_VALID_UNTIL", resourceCulture);
            }
        }
        
        public static string TXT_MODIFY_START_POINT_NOTE {
            get {
                return ResourceManager.GetString("TXT_MODIFY_START_POINT_NOTE", resourceCulture);
            }
        }
        
        public static string TXT_ORIENTATION {
            get {
                return ResourceManager.GetString("TXT_ORIENTATION", resourceCulture);
            }
        }
        
        public static string TXT_POINTS {
            get {
                return ResourceManager.GetString("TXT_POINTS", resourceCulture);
            }
        }
        
        public static string TXT_POSITIONXYZ {
            get {
                return ResourceManager.GetString("TXT_POSITIONXYZ", resourceCulture);
            }
        }
        
        public static string TXT_TEMPLATEPATH {
            get {
                return ResourceManager.GetString("TXT_TEMPLATEPATH", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_ALL_PATH_READY {
            get {
                return ResourceManager.GetString("TXT_WARNING_ALL_PATH_READY", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_CONFIRM_LAST_OPERATION_DELETE {
            get {
                return ResourceManager.GetString("TXT_WARNING_CONFIRM_LAST_OPERATION_DELETE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_CONFIRM_WHOLE_GROUP_DELETE {
            get {
                return ResourceManager.GetString("TXT_WARNING_CONFIRM_WHOLE_GROUP_DELETE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_CONTROL_IS_NOT_READY {
            get {
                return ResourceManager.GetString("TXT_WARNING_CONTROL_IS_NOT_READY", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_EXPORT_CONVERT_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_EXPORT_CONVERT_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_EXPORT_SOME_OPERATION_NOT_READY {
            get {
                return ResourceManager.GetString("TXT_WARNING_EXPORT_SOME_OPERATION_NOT_READY", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_EXPORT_TEMPLATE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_EXPORT_TEMPLATE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_FOLDER_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_FOLDER_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_IMPORT_POINTS {
            get {
                return ResourceManager.GetString("TXT_WARNING_IMPORT_POINTS", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_INPUT_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_INPUT_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MAX_LINE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_MAX_LINE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MAX_POINT_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_MAX_POINT_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MAX_POINT_SHOULD_BIGGER {
            get {
                return ResourceManager.GetString("TXT_WARNING_MAX_POINT_SHOULD_BIGGER", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MAX_SIZE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_MAX_SIZE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MIN_POINT_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_MIN_POINT_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MIN_POINT_INVALID {
            get {
                return ResourceManager.GetString("TXT_WARNING_MIN_POINT_INVALID", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_MODULE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_MODULE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NAME_SAME_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_NAME_SAME_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NO_EXPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("TXT_WARNING_NO_EXPORT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NO_IMPORT {
            get {
                return ResourceManager.GetString("TXT_WARNING_NO_IMPORT", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NO_IMPORT_TEMPLATE {
            get {
                return ResourceManager.GetString("TXT_WARNING_NO_IMPORT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NO_PROGRAM {
            get {
                return ResourceManager.GetString("TXT_WARNING_NO_PROGRAM", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_NO_ROBOTPATH {
            get {
                return ResourceManager.GetString("TXT_WARNING_NO_ROBOTPATH", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_PLEASE_OPEN_STATION_FIRST {
            get {
                return ResourceManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM {
            get {
                return ResourceManager.GetString("TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_RC_FOLDER_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_RC_FOLDER_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_ROBOT_PATH_READY {
            get {
                return ResourceManager.GetString("TXT_WARNING_ROBOT_PATH_READY", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_ROBOTPATH_IS_LOCKED {
            get {
                return ResourceManager.GetString("TXT_WARNING_ROBOTPATH_IS_LOCKED", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_ROBOTPATH_OUT_OF_DATE {
            get {
                return ResourceManager.GetString("TXT_WARNING_ROBOTPATH_OUT_OF_DATE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_ROUTINE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_ROUTINE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_SELECT_FILE {
            get {
                return ResourceManager.GetString("TXT_WARNING_SELECT_FILE", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_SUBMODULE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_SUBMODULE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_SUBROUTINE_ERROR {
            get {
                return ResourceManager.GetString("TXT_WARNING_SUBROUTINE_ERROR", resourceCulture);
            }
        }
        
        public static string TXT_WARNING_TOOL_IS_NOT_READY {
            get {
                return ResourceManager.GetString("TXT_WARNING_TOOL_IS_NOT_READY", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string UCurve {
            get {
                return ResourceManager.GetString("UCurve", resourceCulture);
            }
        }
        
        public static string UncategorizedItems {
            get {
                return ResourceManager.GetString("UncategorizedItems", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UseValidName {
            get {
                return ResourceManager.GetString("UseValidName", resourceCulture);
            }
        }
        
        public static string UsingTemplate {
            get {
                return ResourceManager.GetString("UsingTemplate", resourceCulture);
            }
        }
        
        public static string UVParameters {
            get {
                return ResourceManager.GetString("UVParameters", resourceCulture);
            }
        }
        
        public static string UVParametersErrorPrompt {
            get {
                return ResourceManager.GetString("UVParametersErrorPrompt", resourceCulture);
            }
        }
        
        public static string VCSimulation {
            get {
                return ResourceManager.GetString("VCSimulation", resourceCulture);
            }
        }
        
        public static string VCurve {
            get {
                return ResourceManager.GetString("VCurve", resourceCulture);
            }
        }
        
        public static string VersionCheckingIsCancelled {
            get {
                return ResourceManager.GetString("VersionCheckingIsCancelled", resourceCulture);
            }
        }
        
        public static string VersionCheckingIsTimeout {
            get {
                return ResourceManager.GetString("VersionCheckingIsTimeout", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WaveCycle {
            get {
                return ResourceManager.GetString("WaveCycle", resourceCulture);
            }
        }
        
        public static string WavePath {
            get {
                return ResourceManager.GetString("WavePath", resourceCulture);
            }
        }
        
        public static string Widthmm {
            get {
                return ResourceManager.GetString("Widthmm", resourceCulture);
            }
        }
        
        public static string WOBJ0 {
            get {
                return ResourceManager.GetString("WOBJ0", resourceCulture);
            }
        }
        
        public static string WorkObject {
            get {
                return ResourceManager.GetString("WorkObject", resourceCulture);
            }
        }
        
        public static string WorkObjectAndTooldata {
            get {
                return ResourceManager.GetString("WorkObjectAndTooldata", resourceCulture);
            }
        }
        
        public static string XAxisRotationParam {
            get {
                return ResourceManager.GetString("XAxisRotationParam", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouHaveUnsavedChangesInStation {
            get {
                return ResourceManager.GetString("YouHaveUnsavedChangesInStation", resourceCulture);
            }
        }
        
        public static string ZAxisRotationParam {
            get {
                return ResourceManager.GetString("ZAxisRotationParam", resourceCulture);
            }
        }
        
        public static string Zone {
            get {
                return ResourceManager.GetString("Zone", resourceCulture);
            }
        }
        
        public static string ZoomRadius {
            get {
                return ResourceManager.GetString("ZoomRadius", resourceCulture);
            }
        }
    }
}
