/*
 * Shows the department list of the first plan, lets the user search it by department code or name,
 * sort it by tapping column headers, and pick exactly one department to go on with. The rows come
 * from listMPJSInfo on the login object, which is reached through the main dialog. Moving between
 * pages works by replacing that login object's Content, either with the next page or with the main
 * dialog. Search and sort both rebind lstMpjshh.ItemsSource, and sorting reads back whatever the
 * search last bound, so a filter stays in place while sorting. Holding a control or double-tapping
 * a row opens a shared tooltip panel, which any tap on the page hides again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using static RFIDIM_Mobile.OBVALIA_Login;
using Windows.UI;

// 빈 페이지 항목 템플릿에 대한 설명은 https://go.microsoft.com/fwlink/?LinkId=234238에 나와 있습니다.

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 자체적으로 사용하거나 프레임 내에서 탐색할 수 있는 빈 페이지입니다.
    /// </summary>
    public sealed partial class OBVALIA_List_MPJSHH : Page
    {
        /// <summary>
        /// Page for the chosen department, created anew on each tap of the next button and shown in
        /// place of this list.
        /// </summary>
        private OBVALIA_List_MPJS obvalia_List_MPJS;

        public OBVALIA_Mobile_CEDlg obvalia_Mobile_CEDlg;

        public TextBlock texbBattery;
        /// <summary>
        /// True while the tooltip panel grdTooltip is open. The holding and double-tap handlers set
        /// it, and a page tap clears it.
        /// </summary>
        bool isView_Tooltip;

        /// <summary>
        /// Works with _lastDirection to remember the last sorted column, so a second tap on the
        /// same header reverses the order.
        /// </summary>
        private GridViewHeaderItem _lastHeaderClicked = null;
        private bool _lastDirection = false;

        /// <summary>
        /// Copies the battery text from the main dialog, shows the title and period of the first
        /// plan, and binds the full department list. listPlan needs at least one entry.
        /// </summary>
        public OBVALIA_List_MPJSHH(OBVALIA_Mobile_CEDlg inputCEDlg)
        {
            this.InitializeComponent();
            obvalia_Mobile_CEDlg = inputCEDlg;
            texbBattery = txbBattery;
            txbBattery.Text = inputCEDlg.texbBattery.Text;

            Plan plan = inputCEDlg.obvalia_Login.listPlan[0];
            txtMPJSTitle.Text = plan.planTitle;
            txtMPJSPeriod.Text = plan.startYMD + " ~ " + plan.endYMD;
            lstMpjshh.ItemsSource = inputCEDlg.obvalia_Login.listMPJSInfo;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            
        }

        private void BrdNext_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Only checked rows count. The checks live on the shared listMPJSInfo items, so rows
            // checked before a search narrowed the view are still included.
            List<MPJSInfo> listMPJSInfo = obvalia_Mobile_CEDlg.obvalia_Login.listMPJSInfo.Where(w => w.ischecked).ToList();

            string sDeptName = "";
            string sDeptCode = "";

            // Exactly one department must be checked. With none, or with two or more, a message is
            // shown and the handler stops, so the loop below sees a single item.
            if (listMPJSInfo.Count < 1) { MessageBox.Show("부서를 선택해 주세요.", "부서선택"); return; }
            else if (listMPJSInfo.Count > 1) { MessageBox.Show("하나만 선택 가능합니다.", "부서선택"); return; }

            

            foreach (MPJSInfo info in listMPJSInfo)
            { 
                sDeptName = info.deptname; 
                sDeptCode = info.deptcode;
            }

            obvalia_Mobile_CEDlg.obvalia_Login.listMPJSInfo.Where(w => w.ischecked = false).ToList();

            // The new page receives the department name, the department code and this page.
            obvalia_List_MPJS = new OBVALIA_List_MPJS(sDeptName, sDeptCode, this);

            // The host's Content is replaced, so the department page is shown in place of this
            // list.
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_MPJS;
           
        }

        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Battery text is copied back so the main dialog shows the latest value once it is
            // displayed again.
            obvalia_Mobile_CEDlg.texbBattery.Text = txbBattery.Text;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Mobile_CEDlg;
           
        }

        private void txbInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Searches department codes first and falls back to names only when no code matches.
            // For example, input that matches no code but appears in one name shows just that row.
            // An empty box matches every row, since Contains with an empty string is true.
            var listInfo = obvalia_Mobile_CEDlg.obvalia_Login.listMPJSInfo.Where(w => w.deptcode.Contains(txbInput.Text)).ToList();

            if (listInfo.Count == 0) listInfo = obvalia_Mobile_CEDlg.obvalia_Login.listMPJSInfo.Where(w => w.deptname.Contains(txbInput.Text)).ToList();

            // ItemsSource is cleared before the new list is assigned, so the ListView rebinds to
            // it.
            lstMpjshh.ItemsSource = null;
            lstMpjshh.ItemsSource = listInfo;
        }

        private void BrdDeptFind_Tapped(object sender, TappedRoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Any tap on the page closes an open tooltip.
        /// </summary>
        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip == true)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }   
        }

        /// <summary>
        /// Picks the tooltip text from a button's displayed content or a text box's Name. A button
        /// with other content opens the panel with whatever text it last held.
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;
                
                if (((Button)sender).Content.ToString() == "다음")
                { 
                    txbTitle_Tooltip.Text = "다음";
                    txbContent_Tooltip.Text = "선택한 부서의 재물조사를 시작합니다.";
                }

                else if (((Button)sender).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
            }

            else if(sender.GetType() == typeof(TextBox))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;
                if (((TextBox)sender).Name == "txbInput")
                {
                    txbTitle_Tooltip.Text = "검색창";
                    txbContent_Tooltip.Text = "검색할 부서명을 입력해 주세요.";
                }
            }

        }

        /// <summary>
        /// Sorts the shown rows by the tapped column header, toggling the direction on repeated
        /// taps of the same header.
        /// </summary>
        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GridViewHeaderItem columnHeader = sender as GridViewHeaderItem;

            if (columnHeader != null)
            {
                string field = columnHeader.Content.ToString();
                // Sorts only the rows currently bound, so a search filter stays applied. Each
                // branch below binds a new sorted list.
                List<MPJSInfo> listShown = (List<MPJSInfo>)lstMpjshh.ItemsSource; //검색된 목록 그대로 정렬

                // Determine if the direction is ascending or not.  
                bool direction;

                // A different header always starts in descending order, and each further tap on
                // the same header flips the order. For example, three taps on one header give
                // descending, then ascending, then descending.
                if (columnHeader == _lastHeaderClicked)
                {
                    if (!_lastDirection)
                    {
                        direction = true;
                    }
                    else
                    {
                        direction = false;
                    }
                }
                else
                {
                    direction = false;
                }

                // Matched against the header's displayed text. A header with any other text leaves
                // the order unchanged, yet it is still remembered below as the last header.
                switch (field)
                {
                    case "부서":
                       
                        if(!direction)
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderByDescending(x => x.deptname).ToList();
                        }
                        else
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderBy(x => x.deptname).ToList();
                        }

                        break;
                    case "전체수량":
                        if (!direction)
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderByDescending(x => x.totalnum).ToList();
                        }
                        else
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderBy(x => x.totalnum).ToList();
                        }
                        break;
                    case "조사완료":
                        if (!direction)
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderByDescending(x => x.finishnum).ToList();
                        }
                        else
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderBy(x => x.finishnum).ToList();
                        }
                        break;
                    case "미완료":
                        if (!direction)
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderByDescending(x => x.unfinishnum).ToList();
                        }
                        else
                        {
                            lstMpjshh.ItemsSource = null;
                            lstMpjshh.ItemsSource = listShown.OrderBy(x => x.unfinishnum).ToList();
                        }
                        break;

                    default:
                        break;
                }

                // Remember for next sort.  
                _lastHeaderClicked = columnHeader;
                // Stored whether or not a sort happened, so the next tap on this header takes the
                // opposite direction.
                _lastDirection = direction;
            }
        }

        private void Sort(string sortBy, bool direction)
        {
        }

        private void Item_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            ListView listView = sender as ListView;

            // Reads the row selected by the double tap. If no row is selected, nothing is shown.
            MPJSInfo info = listView.SelectedItem as MPJSInfo;

            if (info == null) return;

            // Shows the selected row's department name in the tooltip panel, which stays open
            // until the next tap on the page.
            isView_Tooltip = true;
            grdTooltip.Visibility = Visibility.Visible;
            txbTitle_Tooltip.Text = "부서명";
            txbContent_Tooltip.Text = info.deptname;
        }
    }
}
