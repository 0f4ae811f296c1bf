/*
 * Builds the optimization report as a PowerPoint for one task. It copies the .pptx template to a
 * file named by the task's uuid, checks for cancellation, loads the report data for the task's
 * account, and appends slides for each section to the copy. Every slide uses the first layout of
 * the template's first master, with a title placeholder and a body placeholder of up to 20 rows
 * whose cells are joined by tabs. aSavePath is set only after the document is closed; an exception
 * is logged and its message returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using A = DocumentFormat.OpenXml.Drawing;

using Pro.Common;
using Report.Model;
using Report.Model.Common;
using Report.Bll.BCommons;


namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 优化前后对比ppt: one slide per part of the report (a long part goes on over more slides), on the
    /// template's slide layout.
    /// </summary>
    public class OptimizeReportPPT
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionResult CreateReportWork(TaskMate aTaskMate, OptimizeReportConfig aReportInfo, out string aSavePath, TaskCommand aComm)
        {
            aSavePath = string.Empty;
            DBKey aDBKey = new DBKey();
            aDBKey.Key = aTaskMate.TaskAccountID.ToString();
            aDBKey.DBType = Report.Model.CommEnum.EDBType.SQLite;
            //任务取消？
            if (aTaskMate.TaskCancel)
            {
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
            }
            try
            {
                //模板
                string aTempFile = "";
                // Fails before any data is read when the template cannot be copied; the copy
                // replaces any older file of that name.
                if (!BCommon.InitReportFile(BGlobalConfig.OptimizeNoCompeteSuggestReportPPT, aTaskMate.TaskUuid, Report.Model.FileExtension.PPT.GetAttachBinderData(), out aTempFile))
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "初始化模糊否定建议ppt报告模板出错" };
                }
                //任务取消？
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
                }
                //取数据
                OptimizeReportData aData = null;
                if (!OptimizeReportHelper.GetReportData(aDBKey, aReportInfo, out aData, aComm))
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*取数失败*" };
                }
                //任务取消？
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
                }

                //每部分：标题 + 最多20行，列以制表符分隔
                using (PresentationDocument aDoc = PresentationDocument.Open(aTempFile, true))
                {
                    PresentationPart aPart = aDoc.PresentationPart;
                    SlideLayoutPart aLayout = aPart.SlideMasterParts.First().SlideLayoutParts.First();
                    // PresentationML needs slide ids of 256 or more, so numbering starts there and
                    // rises by one per slide.
                    uint iSlideId = 256;
                    foreach (var aSection in OptimizeReportHelper.GetReportSections(aData, aReportInfo))
                    {
                        // A section of 45 rows gives three slides of 20, 20 and 5 rows, each
                        // repeating the title. A section with no rows gives no slide.
                        foreach (string[][] aRows in aSection.Rows.Chunk(20))
                        {
                            SlidePart aSlidePart = aPart.AddNewPart<SlidePart>();
                            // The group shape takes id 1, so the placeholders use 2 and 3, since
                            // shape ids on a slide must not repeat.
                            aSlidePart.Slide = new Slide(new CommonSlideData(new ShapeTree(
                                new NonVisualGroupShapeProperties(new NonVisualDrawingProperties { Id = 1, Name = "" }, new NonVisualGroupShapeDrawingProperties(), new ApplicationNonVisualDrawingProperties()),
                                new GroupShapeProperties(),
                                GetPlaceholder(2, new PlaceholderShape { Type = PlaceholderValues.Title }, new[] { aSection.Title }),
                                GetPlaceholder(3, new PlaceholderShape { Index = 1 }, aRows.Select(aRow => string.Join("\t", aRow))))));
                            // Linking the layout lets the empty shape properties take their
                            // position and look from its title and index-1 placeholders.
                            aSlidePart.AddPart(aLayout);
                            // A slide only shows once its id and relationship id are in
                            // SlideIdList, in the order they were appended.
                            aPart.Presentation.SlideIdList.Append(new SlideId { Id = iSlideId++, RelationshipId = aPart.GetIdOfPart(aSlidePart) });
                        }
                    }
                }
                // The using block has already closed the document, which saves the edits to the
                // copy, before the path is returned.
                aSavePath = aTempFile;
                return new ActionResult { Status = ResultStatus.Success, ErrorMessage = "" };
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// A shape that takes its place and look from the layout's placeholder, one paragraph per line.
        /// </summary>
        private static Shape GetPlaceholder(uint aId, PlaceholderShape aPlaceholder, IEnumerable<string> aLines)
        {
            // Each line becomes a paragraph with a single run, and the empty ShapeProperties leave
            // size and place to the layout.
            return new Shape(
                new NonVisualShapeProperties(new NonVisualDrawingProperties { Id = aId, Name = "Placeholder " + aId }, new NonVisualShapeDrawingProperties(), new ApplicationNonVisualDrawingProperties(aPlaceholder)),
                new ShapeProperties(),
                new TextBody(new OpenXmlElement[] { new A.BodyProperties(), new A.ListStyle() }.Concat(aLines.Select(aLine => new A.Paragraph(new A.Run(new A.Text(aLine)))))));
        }
    }
}
