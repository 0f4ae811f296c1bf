/*
 * Builds the fixed option lists that filter and selection controls bind to, each a list of
 * CommonControlItem entries pairing display Text with a Value. All seven collections are public
 * static fields filled once by the static constructor, which the runtime runs before the first
 * access to any of them, so consumers never see them null. The fields and collections are shared
 * and mutable, so an item added or removed through one reference changes what every other binder
 * sees, and ObservableCollection reports such edits through CollectionChanged.
 */
using Pro.Common;
using Report.Model.CommonEnum;
using System.Collections.ObjectModel;

namespace Report.Model {
    public class CommonDataSource {
        public static ObservableCollection<CommonControlItem> ReportFileFilterSource;

        public static ObservableCollection<CommonControlItem> AccountFilterSource;

        public static ObservableCollection<CommonControlItem> ReportCreateFilterSource;

        public static ObservableCollection<CommonControlItem> OptimizeReportTypeSource;

        public static ObservableCollection<CommonControlItem> GL_DeviceTypeSource;

        public static ObservableCollection<CommonControlItem> DeviceTypeSource;

        public static ObservableCollection<CommonControlItem> RDataTypeSource;

        /// <summary>
        /// Runs exactly once per application domain. The first three lists use plain numbered
        /// Values starting at 1 in display order. The later lists take Text from
        /// GetAttachBinderData on an enum member and Value from that member, so their labels follow
        /// whatever that extension returns.
        /// </summary>
        static CommonDataSource() {
            #region 初始化筛选器1     
            ReportFileFilterSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text="账户",Value=1},
                new CommonControlItem(){ Text="推广组",Value=2},
                new CommonControlItem(){ Text="计划",Value=3},
                new CommonControlItem(){ Text="创意",Value=4},
            };
            #endregion

            #region 初始化筛选器2
            AccountFilterSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text="用户名",Value=1},
                new CommonControlItem(){ Text="用户ID",Value=2},
                new CommonControlItem(){ Text="备注",Value=3},
                new CommonControlItem(){ Text="账户管理员",Value=4}
            };
            #endregion

            #region 初始化筛选器3
            ReportCreateFilterSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text="任务周期",Value=1},
                new CommonControlItem(){ Text="报告级别",Value=2},
                new CommonControlItem(){ Text="任务状态",Value=3},
                new CommonControlItem(){ Text="本次任务状态",Value=4}
            };
            #endregion

            #region 报表模板类型
            OptimizeReportTypeSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){  Text=ReportCatagory.Optimize_Account.GetAttachBinderData(),Value=(int)ReportCatagory.Optimize_Account}
            };
            #endregion

            #region 投放设备筛选器 
            // Holds a single entry, DeviceType.all, while DeviceTypeSource below offers all,
            // computer and mobile, so selecting by Value in this list can only match the all
            // value.
            GL_DeviceTypeSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text=DeviceType.all.GetAttachBinderData(),Value=(int)DeviceType.all},
            };
            #endregion

            #region 设备类型筛选器
            DeviceTypeSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text=DeviceType.all.GetAttachBinderData(),Value=(int)DeviceType.all},
                new CommonControlItem(){ Text=DeviceType.computer.GetAttachBinderData(),Value=(int)DeviceType.computer},
                new CommonControlItem(){ Text=DeviceType.mobile.GetAttachBinderData(),Value=(int)DeviceType.mobile},
            };
            #endregion

            #region 报表数据下拉列表类型筛选器
            // Unlike the other enum-backed lists, Value is assigned the ERDateTypeEnum member
            // directly rather than through an (int) cast, so comparisons against Value must use
            // that member's type.
            RDataTypeSource = new ObservableCollection<CommonControlItem>() {
                new CommonControlItem(){ Text = ERDateTypeEnum.Click.GetAttachBinderData(),Value=ERDateTypeEnum.Click},
                new CommonControlItem(){ Text = ERDateTypeEnum.Cost.GetAttachBinderData(),Value=ERDateTypeEnum.Cost},
                new CommonControlItem(){ Text = ERDateTypeEnum.Impression.GetAttachBinderData(),Value=ERDateTypeEnum.Impression},
                new CommonControlItem(){ Text = ERDateTypeEnum.Cpc.GetAttachBinderData(),Value=ERDateTypeEnum.Cpc},
                new CommonControlItem(){ Text = ERDateTypeEnum.Ctr.GetAttachBinderData(),Value=ERDateTypeEnum.Ctr},
            };
            #endregion

        }
    }
}
