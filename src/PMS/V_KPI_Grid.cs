/*
 * Holds one row of a KPI appraisal grid as a plain mutable record: identifying text and numbers,
 * KPI description text, weight and target, then a self slot plus ten appraiser slots for each of
 * three measures, followed by two scores and free-text planning fields. Every property is a bare
 * get/set over its own private field, with no validation, defaulting or derivation, so the object
 * computes nothing and any score or total must be written into it by its caller. Members that are
 * never set read as 0 for Decimal and Int64, false for Boolean and null for String. Each property
 * carries a DataMember attribute from System.Runtime.Serialization.
 */
using System;
using System.Runtime.Serialization;

namespace SoldeVex.PriveBex.Business.PMS
{
    /// <summary>
    /// Instances share no state with each other, but the object is mutable, so every reference to
    /// the same instance sees a change made through any of them.
    /// </summary>
    public class V_KPI_Grid
    {
        /// <summary>
        /// Nothing checks that the identifying fields are filled or consistent with each other, so
        /// a row whose EmployeeID or AppraisalType is null is stored and returned without
        /// complaint.
        /// </summary>
        private String _EmployeeID;
        private String _AppraisalType;
        /// <summary>
        /// HeaderSequence is the only numeric sequence field and reads as 0 when never set, so an
        /// unset row cannot be told apart from one deliberately numbered 0.
        /// </summary>
        private Int64 _HeaderSequence;
        /// <summary>
        /// Sequence and SequenceSubKPI are text, so sorting by them compares characters rather than
        /// numbers; under ordinal comparison "10" sorts before "2", unless the stored values are
        /// padded to equal length.
        /// </summary>
        private String _Sequence;
        private String _SequenceSubKPI;
        private String _KPI;
        private String _KPIGroup;
        /// <summary>
        /// IsSubKPI and IsCalculate are strings rather than Boolean, so a test must compare against
        /// the exact text the data holds, and a null value matches neither expected value and needs
        /// its own branch.
        /// </summary>
        private String _IsSubKPI;
        private String _SubKPIDescription;
        private String _IsCalculate;
        /// <summary>
        /// Weight and Target accept any decimal, including zero and negatives; a caller that
        /// divides by Target or normalises by Weight must handle 0 itself.
        /// </summary>
        private Decimal _Weight;
        private Decimal _Target;
        private String _Unit;
        /// <summary>
        /// The self slot plus App1 through App10 give eleven fixed slots per measure; a row with
        /// fewer appraisers leaves the unused slots at 0, which reads the same as an entered zero.
        /// </summary>
        private Decimal _SelfValue;
        private Decimal _App1Value;
        private Decimal _App2Value;
        private Decimal _App3Value;
        private Decimal _App4Value;
        private Decimal _App5Value;
        private Decimal _App6Value;
        private Decimal _App7Value;
        private Decimal _App8Value;
        private Decimal _App9Value;
        private Decimal _App10Value;
        /// <summary>
        /// The Projected slots line up one for one with the Value slots above and the Percentage
        /// slots below; adding a twelfth slot means adding a field and a property to each of the
        /// three blocks so the columns stay aligned.
        /// </summary>
        private Decimal _SelfProjected;
        private Decimal _App1Projected;
        private Decimal _App2Projected;
        private Decimal _App3Projected;
        private Decimal _App4Projected;
        private Decimal _App5Projected;
        private Decimal _App6Projected;
        private Decimal _App7Projected;
        private Decimal _App8Projected;
        private Decimal _App9Projected;
        private Decimal _App10Projected;
        /// <summary>
        /// No Percentage slot is computed from the matching Value or Projected slot; whatever is
        /// stored comes back unchanged, so the three blocks can disagree. Nothing here fixes
        /// whether a percentage is on a 0–1 or a 0–100 scale.
        /// </summary>
        private Decimal _SelfPercentage;
        private Decimal _App1Percentage;
        private Decimal _App2Percentage;
        private Decimal _App3Percentage;
        private Decimal _App4Percentage;
        private Decimal _App5Percentage;
        private Decimal _App6Percentage;
        private Decimal _App7Percentage;
        private Decimal _App8Percentage;
        private Decimal _App9Percentage;
        private Decimal _App10Percentage;
        /// <summary>
        /// AppraiserScore and WeightedScore are stored, not derived from Weight or the percentage
        /// slots; they stay 0 until set, and changing Weight or any slot later leaves them as they
        /// were.
        /// </summary>
        private Decimal _AppraiserScore;
        private Decimal _WeightedScore;
        private String _Notes;
        /// <summary>
        /// leaf is the only Boolean and defaults to false, so a row built without setting it reads
        /// as not a leaf.
        /// </summary>
        private Boolean _leaf;
        private String _SubKPI;
        private String _Objective;
        private String _Activity;
        private String _Measurement;
        private String _AchievementDesc;
        /// <summary>
        /// Omin and Omax are held as text, so any numeric comparison must parse them first, and
        /// null or non-numeric values must be handled at that point because the setters accept any
        /// string.
        /// </summary>
        private String _Omin;
        private String _Omax;
        /// <summary>
        /// ScoreC is a Decimal, so nothing limits it to the two values its summary lists; any
        /// decimal is stored as given.
        /// </summary>
        private Decimal _ScoreC;
        private String _ControlCheckPoint;
        /// <summary>
        /// DueDate is text with no parsing or format check, so comparing or sorting it orders by
        /// characters rather than by calendar date unless the stored format happens to sort that
        /// way.
        /// </summary>
        private String _DueDate;
        private String _Guidance;
        private String _PersonInCharge;
        private String _ObjectDescription;
        private String _TargetDesc;

        /// <summary>
        /// Property: EmployeeID
        /// 档案號
        /// </summary>
        [DataMember]
        public String EmployeeID
        {
            // Every getter returns its field directly and every setter overwrites it, with no
            // change notification, so a view bound to this object does not refresh by itself after
            // a set.
            get { return this._EmployeeID; }
            set { this._EmployeeID = value; }
        }

        /// <summary>
        /// Property: AppraisalType
        /// 考核年月
        /// </summary>
        [DataMember]
        public String AppraisalType
        {
            get { return this._AppraisalType; }
            set { this._AppraisalType = value; }
        }

        /// <summary>
        /// Property: HeaderSequence
        /// Grid序號
        /// </summary>
        [DataMember]
        public Int64 HeaderSequence
        {
            // Because this is a value type, reading it never yields null; a missing source value
            // has to be mapped to some number before it can be assigned.
            get { return this._HeaderSequence; }
            set { this._HeaderSequence = value; }
        }

        /// <summary>
        /// Property: Sequence
        /// 序號
        /// </summary>
        [DataMember]
        public String Sequence
        {
            get { return this._Sequence; }
            set { this._Sequence = value; }
        }

        /// <summary>
        /// Property: SequenceSubKPI
        /// 序號
        /// </summary>
        [DataMember]
        public String SequenceSubKPI
        {
            get { return this._SequenceSubKPI; }
            set { this._SequenceSubKPI = value; }
        }

        /// <summary>
        /// Property: KPI
        /// KPI（當IsSubKPI=1，則為子項描述）
        /// </summary>
        [DataMember]
        public String KPI
        {
            // No code ties KPI to IsSubKPI; the dual meaning described in the summary holds only
            // if whatever fills the row follows it.
            get { return this._KPI; }
            set { this._KPI = value; }
        }

        /// <summary>
        /// Property: KPIGroup
        /// KPI群組
        /// </summary>
        [DataMember]
        public String KPIGroup
        {
            get { return this._KPIGroup; }
            set { this._KPIGroup = value; }
        }

        /// <summary>
        /// Property: IsSubKPI
        /// 是否為子項
        /// </summary>
        [DataMember]
        public String IsSubKPI
        {
            get { return this._IsSubKPI; }
            set { this._IsSubKPI = value; }
        }

        /// <summary>
        /// Property: SubKPIDescription
        /// 子項
        /// </summary>
        [DataMember]
        public String SubKPIDescription
        {
            // SubKPIDescription, SubKPI and KPI are three independent strings; setting one never
            // changes another.
            get { return this._SubKPIDescription; }
            set { this._SubKPIDescription = value; }
        }

        /// <summary>
        /// Property: IsCalculate
        /// 是否為計算項目
        /// </summary>
        [DataMember]
        public String IsCalculate
        {
            get { return this._IsCalculate; }
            set { this._IsCalculate = value; }
        }

        /// <summary>
        /// Property: Weight
        /// 權重
        /// </summary>
        [DataMember]
        public Decimal Weight
        {
            // Weight is stored as given; nothing here requires the weights of a grid's rows to add
            // up to any total.
            get { return this._Weight; }
            set { this._Weight = value; }
        }

        /// <summary>
        /// Property: Target
        /// 目標值
        /// </summary>
        [DataMember]
        public Decimal Target
        {
            get { return this._Target; }
            set { this._Target = value; }
        }

        /// <summary>
        /// Property: Unit
        /// 單位
        /// </summary>
        [DataMember]
        public String Unit
        {
            get { return this._Unit; }
            set { this._Unit = value; }
        }

        /// <summary>
        /// Property: SelfValue
        /// 本人值
        /// </summary>
        [DataMember]
        public Decimal SelfValue
        {
            // SelfValue sits beside the appraiser values but is not read by any member here, so it
            // takes no part in AppraiserScore or WeightedScore unless a caller includes it.
            get { return this._SelfValue; }
            set { this._SelfValue = value; }
        }

        /// <summary>
        /// Property: App1Value
        /// 主管1值
        /// </summary>
        [DataMember]
        public Decimal App1Value
        {
            get { return this._App1Value; }
            set { this._App1Value = value; }
        }

        /// <summary>
        /// Property: App2Value
        /// 主管2值
        /// </summary>
        [DataMember]
        public Decimal App2Value
        {
            get { return this._App2Value; }
            set { this._App2Value = value; }
        }

        /// <summary>
        /// Property: App3Value
        /// 主管3值
        /// </summary>
        [DataMember]
        public Decimal App3Value
        {
            get { return this._App3Value; }
            set { this._App3Value = value; }
        }

        /// <summary>
        /// Property: App4Value
        /// 主管4值
        /// </summary>
        [DataMember]
        public Decimal App4Value
        {
            get { return this._App4Value; }
            set { this._App4Value = value; }
        }

        /// <summary>
        /// Property: App5Value
        /// 主管5值
        /// </summary>
        [DataMember]
        public Decimal App5Value
        {
            get { return this._App5Value; }
            set { this._App5Value = value; }
        }

        /// <summary>
        /// Property: App6Value
        /// 主管6值
        /// </summary>
        [DataMember]
        public Decimal App6Value
        {
            get { return this._App6Value; }
            set { this._App6Value = value; }
        }

        /// <summary>
        /// Property: App7Value
        /// 主管7值
        /// </summary>
        [DataMember]
        public Decimal App7Value
        {
            get { return this._App7Value; }
            set { this._App7Value = value; }
        }

        /// <summary>
        /// Property: App8Value
        /// 主管8值
        /// </summary>
        [DataMember]
        public Decimal App8Value
        {
            get { return this._App8Value; }
            set { this._App8Value = value; }
        }

        /// <summary>
        /// Property: App9Value
        /// 主管9值
        /// </summary>
        [DataMember]
        public Decimal App9Value
        {
            get { return this._App9Value; }
            set { this._App9Value = value; }
        }

        /// <summary>
        /// Property: App10Value
        /// 主管10值
        /// </summary>
        [DataMember]
        public Decimal App10Value
        {
            get { return this._App10Value; }
            set { this._App10Value = value; }
        }

        /// <summary>
        /// Property: SelfProjected
        /// 本人達成狀況
        /// </summary>
        [DataMember]
        public Decimal SelfProjected
        {
            get { return this._SelfProjected; }
            set { this._SelfProjected = value; }
        }

        /// <summary>
        /// Property: App1Projected
        /// 主管1達成狀況
        /// </summary>
        [DataMember]
        public Decimal App1Projected
        {
            get { return this._App1Projected; }
            set { this._App1Projected = value; }
        }

        /// <summary>
        /// Property: App2Projected
        /// 主管2達成狀況
        /// </summary>
        [DataMember]
        public Decimal App2Projected
        {
            get { return this._App2Projected; }
            set { this._App2Projected = value; }
        }

        /// <summary>
        /// Property: App3Projected
        /// 主管3達成狀況
        /// </summary>
        [DataMember]
        public Decimal App3Projected
        {
            get { return this._App3Projected; }
            set { this._App3Projected = value; }
        }

        /// <summary>
        /// Property: App4Projected
        /// 主管4達成狀況
        /// </summary>
        [DataMember]
        public Decimal App4Projected
        {
            get { return this._App4Projected; }
            set { this._App4Projected = value; }
        }

        /// <summary>
        /// Property: App5Projected
        /// 主管5達成狀況
        /// </summary>
        [DataMember]
        public Decimal App5Projected
        {
            get { return this._App5Projected; }
            set { this._App5Projected = value; }
        }

        /// <summary>
        /// Property: App6Projected
        /// 主管6達成狀況
        /// </summary>
        [DataMember]
        public Decimal App6Projected
        {
            get { return this._App6Projected; }
            set { this._App6Projected = value; }
        }

        /// <summary>
        /// Property: App7Projected
        /// 主管7達成狀況
        /// </summary>
        [DataMember]
        public Decimal App7Projected
        {
            get { return this._App7Projected; }
            set { this._App7Projected = value; }
        }

        /// <summary>
        /// Property: App8Projected
        /// 主管8達成狀況
        /// </summary>
        [DataMember]
        public Decimal App8Projected
        {
            get { return this._App8Projected; }
            set { this._App8Projected = value; }
        }

        /// <summary>
        /// Property: App9Projected
        /// 主管9達成狀況
        /// </summary>
        [DataMember]
        public Decimal App9Projected
        {
            get { return this._App9Projected; }
            set { this._App9Projected = value; }
        }

        /// <summary>
        /// Property: App10Projected
        /// 主管10達成狀況
        /// </summary>
        [DataMember]
        public Decimal App10Projected
        {
            get { return this._App10Projected; }
            set { this._App10Projected = value; }
        }

        /// <summary>
        /// Property: SelfPercentage
        /// 本人得分
        /// </summary>
        [DataMember]
        public Decimal SelfPercentage
        {
            // Like the other percentage slots, SelfPercentage is returned exactly as last set and
            // is never rounded or clamped.
            get { return this._SelfPercentage; }
            set { this._SelfPercentage = value; }
        }

        /// <summary>
        /// Property: App1Percentage
        /// 主管1得分
        /// </summary>
        [DataMember]
        public Decimal App1Percentage
        {
            get { return this._App1Percentage; }
            set { this._App1Percentage = value; }
        }

        /// <summary>
        /// Property: App2Percentage
        /// 主管2得分
        /// </summary>
        [DataMember]
        public Decimal App2Percentage
        {
            get { return this._App2Percentage; }
            set { this._App2Percentage = value; }
        }

        /// <summary>
        /// Property: App3Percentage
        /// 主管3得分
        /// </summary>
        [DataMember]
        public Decimal App3Percentage
        {
            get { return this._App3Percentage; }
            set { this._App3Percentage = value; }
        }

        /// <summary>
        /// Property: App4Percentage
        /// 主管4得分
        /// </summary>
        [DataMember]
        public Decimal App4Percentage
        {
            get { return this._App4Percentage; }
            set { this._App4Percentage = value; }
        }

        /// <summary>
        /// Property: App5Percentage
        /// 主管5得分
        /// </summary>
        [DataMember]
        public Decimal App5Percentage
        {
            get { return this._App5Percentage; }
            set { this._App5Percentage = value; }
        }

        /// <summary>
        /// Property: App6Percentage
        /// 主管6得分
        /// </summary>
        [DataMember]
        public Decimal App6Percentage
        {
            get { return this._App6Percentage; }
            set { this._App6Percentage = value; }
        }

        /// <summary>
        /// Property: App7Percentage
        /// 主管7得分
        /// </summary>
        [DataMember]
        public Decimal App7Percentage
        {
            get { return this._App7Percentage; }
            set { this._App7Percentage = value; }
        }

        /// <summary>
        /// Property: App8Percentage
        /// 主管8得分
        /// </summary>
        [DataMember]
        public Decimal App8Percentage
        {
            get { return this._App8Percentage; }
            set { this._App8Percentage = value; }
        }

        /// <summary>
        /// Property: App9Percentage
        /// 主管9得分
        /// </summary>
        [DataMember]
        public Decimal App9Percentage
        {
            get { return this._App9Percentage; }
            set { this._App9Percentage = value; }
        }

        /// <summary>
        /// Property: App10Percentage
        /// 主管10得分
        /// </summary>
        [DataMember]
        public Decimal App10Percentage
        {
            get { return this._App10Percentage; }
            set { this._App10Percentage = value; }
        }

        /// <summary>
        /// Property: AppraiserScore
        /// 主管得分
        /// </summary>
        [DataMember]
        public Decimal AppraiserScore
        {
            // Nothing combines the App1 to App10 percentages into AppraiserScore; a caller that
            // changes a slot must recompute and set this value too.
            get { return this._AppraiserScore; }
            set { this._AppraiserScore = value; }
        }

        /// <summary>
        /// Property: WeightedScore
        /// 得分
        /// </summary>
        [DataMember]
        public Decimal WeightedScore
        {
            get { return this._WeightedScore; }
            set { this._WeightedScore = value; }
        }

        /// <summary>
        /// Property: Notes
        /// 注釋
        /// </summary>
        [DataMember]
        public String Notes
        {
            get { return this._Notes; }
            set { this._Notes = value; }
        }

        /// <summary>
        /// Property: leaf
        /// 葉子節點
        /// </summary>
        [DataMember]
        public Boolean leaf
        {
            // With no explicit name on the attribute, the serialized name follows the property
            // name, so renaming leaf or any other property changes the name its data is written
            // and read under.
            get { return this._leaf; }
            set { this._leaf = value; }
        }

        /// <summary>
        /// Property: SubKPI
        /// 期初KPI指標
        /// </summary>
        [DataMember]
        public String SubKPI
        {
            // SubKPI has no link to IsSubKPI; each is read and written separately.
            get { return this._SubKPI; }
            set { this._SubKPI = value; }
        }

        /// <summary>
        /// Property: Objective
        /// 目的
        /// </summary>
        [DataMember]
        public String Objective
        {
            get { return this._Objective; }
            set { this._Objective = value; }
        }

        /// <summary>
        /// Property: Activity
        /// 落實措施（計劃行動）
        /// </summary>
        [DataMember]
        public String Activity
        {
            get { return this._Activity; }
            set { this._Activity = value; }
        }

        /// <summary>
        /// Property: Measurement
        /// 衡量方法
        /// </summary>
        [DataMember]
        public String Measurement
        {
            get { return this._Measurement; }
            set { this._Measurement = value; }
        }

        /// <summary>
        /// Property: AchievementDesc
        /// 徵兆
        /// </summary>
        [DataMember]
        public String AchievementDesc
        {
            get { return this._AchievementDesc; }
            set { this._AchievementDesc = value; }
        }

        /// <summary>
        /// Property: Omin
        /// O最小值
        /// </summary>
        [DataMember]
        public String Omin
        {
            // The setter takes any string, including one that is empty or not a number.
            get { return this._Omin; }
            set { this._Omin = value; }
        }

        /// <summary>
        /// Property: Omax
        /// O最大
        /// </summary>
        [DataMember]
        public String Omax
        {
            get { return this._Omax; }
            set { this._Omax = value; }
        }

        /// <summary>
        /// Property: ScoreC
        /// 評分（0/1）
        /// </summary>
        [DataMember]
        public Decimal ScoreC
        {
            get { return this._ScoreC; }
            set { this._ScoreC = value; }
        }

        /// <summary>
        /// Property: ControlCheckPoint
        /// 控制檢查點
        /// </summary>
        [DataMember]
        public String ControlCheckPoint
        {
            get { return this._ControlCheckPoint; }
            set { this._ControlCheckPoint = value; }
        }

        /// <summary>
        /// Property: DueDate
        /// 目標達成期
        /// </summary>
        [DataMember]
        public String DueDate
        {
            get { return this._DueDate; }
            set { this._DueDate = value; }
        }

        /// <summary>
        /// Property: Guidance
        /// 輔導
        /// </summary>
        [DataMember]
        public String Guidance
        {
            get { return this._Guidance; }
            set { this._Guidance = value; }
        }

        /// <summary>
        /// Property: PersonInCharge
        /// 負責人
        /// </summary>
        [DataMember]
        public String PersonInCharge
        {
            get { return this._PersonInCharge; }
            set { this._PersonInCharge = value; }
        }

        /// <summary>
        /// Property: ObjectDescription
        /// 對象
        /// </summary>
        [DataMember]
        public String ObjectDescription
        {
            get { return this._ObjectDescription; }
            set { this._ObjectDescription = value; }
        }
        /// <summary>
        /// TargetDesc has no summary of its own but follows the same pattern: a plain string that
        /// starts as null, is returned as stored, and carries the same serialization attribute as
        /// the other properties.
        /// </summary>
        [DataMember]
        public String TargetDesc
        {
            get { return this._TargetDesc; }
            set { this._TargetDesc = value; }
        }

      
    }
}
