/*
 * Builds the text of one SQLite REPLACE statement that writes every listed column of the
 * JW_SeniorGolden table from a named parameter, and returns it as a command bound to the caller's
 * connection without running it. GetReplaceCommand appends fixed column names and matching
 * @-prefixed placeholders to a StringBuilder, then wraps the finished text in a SQLiteCommand. It
 * adds no parameter objects. The caller must therefore attach a value under each placeholder name,
 * and must have the connection ready, before executing the command.
 */
using System.Data.Common;
using Editor.DalInterface.EditorDB;
using Editor.DalSQLite.Basic;
using System.Data.SQLite;
using Editor.Domain.EditorDB;
using System.Text;

namespace Editor.DalSQLite.EditorDB
{
    /// <summary>
    /// SeniorGolden：实体数据层接口的实现类。
    /// </summary>
    public partial class DSeniorGolden : DBasic, ISeniorGolden
    {
        /// <summary>
        /// 获取插入实体记录的SQL语句命令。
        /// </summary>
        /// <param name="aConn">数据库连接对象。</param>
        /// <returns>数据库命令对象。</returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // The statement is built from plain appends with no loops or conditions, so the text
            // is identical on every call; only the table name comes from outside this method.
            StringBuilder sb = new StringBuilder();
            // SQLite treats REPLACE as INSERT OR REPLACE. When the new row would break a
            // uniqueness constraint such as a primary key, the conflicting row is deleted and the
            // new one is inserted, so one command serves both for adding and for overwriting a
            // record. The table name is joined into the text rather than passed as a parameter,
            // because SQL parameters can stand only for values, not for identifiers.
            sb.Append("replace into " + JW_SeniorGolden.TableName + "(");
            // The column list runs from here to IsNormalization2Zero, 151 names in all. Its order
            // must match the placeholder list below one for one, because SQLite pairs columns with
            // values by position, not by name. To add a column, add its name here and its
            // placeholder at the same position below. A missing entry makes SQLite reject the
            // statement for a count mismatch, while a shifted one writes a value into the wrong
            // column without any error.
            sb.Append("Id,");
            sb.Append("Name,");
            sb.Append("PreAddBeta,");
            sb.Append("TtBeta,");
            sb.Append("TtBeta2,");
            sb.Append("TtBeta3,");
            sb.Append("UserId,");
            sb.Append("PropertyName,");
            sb.Append("PropertyType,");
            sb.Append("PropertyState,");
            sb.Append("PropertyValue,");
            sb.Append("TDType,");
            sb.Append("VPLID,");
            sb.Append("IsMain,");
            sb.Append("ComputeMethod,");
            sb.Append("ComputeChildPropertys,");
            sb.Append("IsCreatePload,");
            sb.Append("UnitValue,");
            sb.Append("UserDefineValue,");
            sb.Append("TdtbParamKey,");
            sb.Append("TdtbParamKey2,");
            sb.Append("FinalValue,");
            sb.Append("RtDataify2,");
            sb.Append("Category,");
            sb.Append("IxoBasicId,");
            sb.Append("Formula,");
            sb.Append("Weight,");
            sb.Append("DecimalCount,");
            sb.Append("FilterFormula,");
            sb.Append("ViewFormat,");
            sb.Append("IsTrained,");
            sb.Append("StructType,");
            sb.Append("StructOrder,");
            sb.Append("ResolutionX,");
            sb.Append("ResolutionY,");
            sb.Append("Umdir,");
            sb.Append("ProductType,");
            sb.Append("AlgType,");
            sb.Append("ProjType,");
            sb.Append("Dispersion,");
            sb.Append("BaseLine,");
            sb.Append("Smooth,");
            // Each R pair below takes three adjacent columns: the pair itself, then its Start,
            // then its End. The placeholder list repeats the same three-step order, and the two
            // must stay aligned.
            sb.Append("R1_2,");
            sb.Append("R1_2Start,");
            sb.Append("R1_2End,");
            sb.Append("R2_1,");
            sb.Append("R2_1Start,");
            sb.Append("R2_1End,");
            sb.Append("R3_1,");
            sb.Append("R3_1Start,");
            sb.Append("R3_1End,");
            sb.Append("R1_4,");
            sb.Append("R1_4Start,");
            sb.Append("R1_4End,");
            sb.Append("R2_3,");
            sb.Append("R2_3Start,");
            sb.Append("R2_3End,");
            sb.Append("R2_4,");
            sb.Append("R2_4Start,");
            sb.Append("R2_4End,");
            sb.Append("LBaseLine,");
            sb.Append("RBaseLine,");
            sb.Append("LLeft,");
            sb.Append("LRight,");
            sb.Append("RLeft,");
            sb.Append("RRight,");
            sb.Append("AlSpeLeft,");
            sb.Append("AlSpeRight,");
            sb.Append("SubtractBgMode,");
            sb.Append("SubtractBgKValue,");
            sb.Append("SubtractBgBValue,");
            sb.Append("HasOutlierExaming,");
            sb.Append("OutlierFormula,");
            sb.Append("LowerBound,");
            sb.Append("UpperBound,");
            sb.Append("MatchExam,");
            sb.Append("PeakType,");
            sb.Append("FirstPeakFit,");
            sb.Append("AmorPeakFit,");
            sb.Append("SmoothMethod,");
            sb.Append("SmoothType,");
            sb.Append("Threshold,");
            sb.Append("Stringency,");
            sb.Append("NeedSmooth,");
            sb.Append("NeedFff,");
            sb.Append("Tntpmf,");
            sb.Append("Tnxftf,");
            sb.Append("Tnrccw,");
            sb.Append("Tnfl,");
            sb.Append("Tharea,");
            sb.Append("Thheight,");
            sb.Append("Thlvld,");
            sb.Append("Thrcw,");
            sb.Append("Thlogl,");
            sb.Append("IsUseBoard,");
            sb.Append("BoardMorphologicalRange,");
            sb.Append("BoardMorphologicalPoints,");
            sb.Append("BoardDecayLength,");
            sb.Append("GramType,");
            sb.Append("IsUseNLPower,");
            sb.Append("BeginNLog,");
            sb.Append("FiltrationLevel,");
            sb.Append("SpectrumType,");
            sb.Append("NormalizationType,");
            sb.Append("NormalizationAreaStart,");
            sb.Append("NormalizationAreaEnd,");
            sb.Append("SavitzkyGolaySmooth,");
            sb.Append("AreaPercent,");
            sb.Append("AvoidSpectralAreaStart,");
            sb.Append("AvoidSpectralAreaEnd,");
            sb.Append("VisualAnalysisAreaStart,");
            sb.Append("VisualAnalysisAreaEnd,");
            sb.Append("MeansOne,");
            sb.Append("MeansTwo,");
            sb.Append("QualificationScore,");
            sb.Append("SubtractBgString,");
            sb.Append("R1,");
            sb.Append("R2,");
            sb.Append("RatioBG,");
            sb.Append("UmdirType,");
            // ProductTypes, AlgTypes and ProjTypes are separate columns from the singular
            // ProductType, AlgType and ProjType listed earlier, and each has its own placeholder.
            // Each of them needs its own parameter value from the caller.
            sb.Append("ProductTypes,");
            sb.Append("AlgTypes,");
            sb.Append("ProjTypes,");
            sb.Append("ProductTypeIds,");
            sb.Append("ScatteringCorrectionMode,");
            sb.Append("SavitzkyGolayWindowWidth,");
            sb.Append("SavitzkyGolayExponentialOrder,");
            sb.Append("SnvMethod,");
            sb.Append("KennardStoneNStart,");
            sb.Append("KennardStoneNEnd,");
            sb.Append("SpxyNStart,");
            sb.Append("SpxyNEnd,");
            sb.Append("VarSelMethod,");
            sb.Append("VarSelNumber,");
            sb.Append("CalibrationNumber,");
            sb.Append("ValidationNumber,");
            sb.Append("RunNumber,");
            sb.Append("SeedNumber,");
            sb.Append("MVD,");
            sb.Append("NType,");
            sb.Append("EM,");
            sb.Append("PolymerMateId,");
            sb.Append("CuMateId,");
            sb.Append("ZnMateId,");
            sb.Append("ProductTypeGroup,");
            sb.Append("ZnCoatId,");
            sb.Append("AreaBsAvgA,");
            sb.Append("UseBaseLine,");
            sb.Append("IsDataAugment,");
            sb.Append("HaveCorrectMethod,");
            // The last name has no trailing comma. Whichever column ends up last must keep that
            // form, or the list gains an empty slot before the closing parenthesis and SQLite
            // fails to parse the statement.
            sb.Append("IsNormalization2Zero");

            // One append both closes the column list and opens the values list, giving text such
            // as "...HaveCorrectMethod,IsNormalization2Zero) values (@Id,...".
            sb.Append(") values (");
            // Each placeholder is its column name with an @ prefix, so parameter names follow the
            // column names exactly. For a table with only Id and Name, the same pattern would
            // yield replace into T(Id,Name) values (@Id,@Name), and the caller would bind one
            // parameter per placeholder.
            sb.Append("@Id,");
            sb.Append("@Name,");
            sb.Append("@PreAddBeta,");
            sb.Append("@TtBeta,");
            sb.Append("@TtBeta2,");
            sb.Append("@TtBeta3,");
            sb.Append("@UserId,");
            sb.Append("@PropertyName,");
            sb.Append("@PropertyType,");
            sb.Append("@PropertyState,");
            sb.Append("@PropertyValue,");
            sb.Append("@TDType,");
            sb.Append("@VPLID,");
            sb.Append("@IsMain,");
            sb.Append("@ComputeMethod,");
            sb.Append("@ComputeChildPropertys,");
            sb.Append("@IsCreatePload,");
            sb.Append("@UnitValue,");
            sb.Append("@UserDefineValue,");
            sb.Append("@TdtbParamKey,");
            sb.Append("@TdtbParamKey2,");
            sb.Append("@FinalValue,");
            sb.Append("@RtDataify2,");
            sb.Append("@Category,");
            sb.Append("@IxoBasicId,");
            sb.Append("@Formula,");
            sb.Append("@Weight,");
            sb.Append("@DecimalCount,");
            sb.Append("@FilterFormula,");
            sb.Append("@ViewFormat,");
            sb.Append("@IsTrained,");
            sb.Append("@StructType,");
            sb.Append("@StructOrder,");
            sb.Append("@ResolutionX,");
            sb.Append("@ResolutionY,");
            sb.Append("@Umdir,");
            sb.Append("@ProductType,");
            sb.Append("@AlgType,");
            sb.Append("@ProjType,");
            sb.Append("@Dispersion,");
            sb.Append("@BaseLine,");
            sb.Append("@Smooth,");
            sb.Append("@R1_2,");
            sb.Append("@R1_2Start,");
            sb.Append("@R1_2End,");
            sb.Append("@R2_1,");
            sb.Append("@R2_1Start,");
            sb.Append("@R2_1End,");
            sb.Append("@R3_1,");
            sb.Append("@R3_1Start,");
            sb.Append("@R3_1End,");
            sb.Append("@R1_4,");
            sb.Append("@R1_4Start,");
            sb.Append("@R1_4End,");
            sb.Append("@R2_3,");
            sb.Append("@R2_3Start,");
            sb.Append("@R2_3End,");
            sb.Append("@R2_4,");
            sb.Append("@R2_4Start,");
            sb.Append("@R2_4End,");
            sb.Append("@LBaseLine,");
            sb.Append("@RBaseLine,");
            sb.Append("@LLeft,");
            sb.Append("@LRight,");
            sb.Append("@RLeft,");
            sb.Append("@RRight,");
            sb.Append("@AlSpeLeft,");
            sb.Append("@AlSpeRight,");
            sb.Append("@SubtractBgMode,");
            sb.Append("@SubtractBgKValue,");
            sb.Append("@SubtractBgBValue,");
            sb.Append("@HasOutlierExaming,");
            sb.Append("@OutlierFormula,");
            sb.Append("@LowerBound,");
            sb.Append("@UpperBound,");
            sb.Append("@MatchExam,");
            sb.Append("@PeakType,");
            sb.Append("@FirstPeakFit,");
            sb.Append("@AmorPeakFit,");
            sb.Append("@SmoothMethod,");
            sb.Append("@SmoothType,");
            sb.Append("@Threshold,");
            sb.Append("@Stringency,");
            sb.Append("@NeedSmooth,");
            sb.Append("@NeedFff,");
            sb.Append("@Tntpmf,");
            sb.Append("@Tnxftf,");
            sb.Append("@Tnrccw,");
            sb.Append("@Tnfl,");
            sb.Append("@Tharea,");
            sb.Append("@Thheight,");
            sb.Append("@Thlvld,");
            sb.Append("@Thrcw,");
            sb.Append("@Thlogl,");
            sb.Append("@IsUseBoard,");
            sb.Append("@BoardMorphologicalRange,");
            sb.Append("@BoardMorphologicalPoints,");
            sb.Append("@BoardDecayLength,");
            sb.Append("@GramType,");
            sb.Append("@IsUseNLPower,");
            sb.Append("@BeginNLog,");
            sb.Append("@FiltrationLevel,");
            sb.Append("@SpectrumType,");
            sb.Append("@NormalizationType,");
            sb.Append("@NormalizationAreaStart,");
            sb.Append("@NormalizationAreaEnd,");
            sb.Append("@SavitzkyGolaySmooth,");
            sb.Append("@AreaPercent,");
            sb.Append("@AvoidSpectralAreaStart,");
            sb.Append("@AvoidSpectralAreaEnd,");
            sb.Append("@VisualAnalysisAreaStart,");
            sb.Append("@VisualAnalysisAreaEnd,");
            sb.Append("@MeansOne,");
            sb.Append("@MeansTwo,");
            sb.Append("@QualificationScore,");
            sb.Append("@SubtractBgString,");
            sb.Append("@R1,");
            sb.Append("@R2,");
            sb.Append("@RatioBG,");
            sb.Append("@UmdirType,");
            sb.Append("@ProductTypes,");
            sb.Append("@AlgTypes,");
            sb.Append("@ProjTypes,");
            sb.Append("@ProductTypeIds,");
            sb.Append("@ScatteringCorrectionMode,");
            sb.Append("@SavitzkyGolayWindowWidth,");
            sb.Append("@SavitzkyGolayExponentialOrder,");
            sb.Append("@SnvMethod,");
            sb.Append("@KennardStoneNStart,");
            sb.Append("@KennardStoneNEnd,");
            sb.Append("@SpxyNStart,");
            sb.Append("@SpxyNEnd,");
            sb.Append("@VarSelMethod,");
            sb.Append("@VarSelNumber,");
            sb.Append("@CalibrationNumber,");
            sb.Append("@ValidationNumber,");
            sb.Append("@RunNumber,");
            sb.Append("@SeedNumber,");
            sb.Append("@MVD,");
            sb.Append("@NType,");
            sb.Append("@EM,");
            sb.Append("@PolymerMateId,");
            sb.Append("@CuMateId,");
            sb.Append("@ZnMateId,");
            sb.Append("@ProductTypeGroup,");
            sb.Append("@ZnCoatId,");
            sb.Append("@AreaBsAvgA,");
            sb.Append("@UseBaseLine,");
            sb.Append("@IsDataAugment,");
            sb.Append("@HaveCorrectMethod,");
            // The final placeholder also closes the values list, so no separate closing append
            // follows. At this point there are 151 placeholders, the same count as the column
            // names above.
            sb.Append("@IsNormalization2Zero)");

            // The command is created as the SQLite-specific type but returned as the
            // provider-neutral DbCommand, so callers use only the base-class members. The object
            // is not disposed here, and its lifetime belongs to whoever receives it.
            DbCommand cmd = new SQLiteCommand();
            // Only the reference is assigned; the connection is neither opened nor checked. The
            // caller must open it before executing the command, and must keep it open for as long
            // as the command is used.
            cmd.Connection = aConn;
            // CommandText is set once from the finished builder, and the new command's Parameters
            // collection is still empty. Binding values is left entirely to the caller, who can
            // run this one command for many rows by changing the parameter values between
            // executions.
            cmd.CommandText = sb.ToString();

            return cmd;
        }

    }
}
