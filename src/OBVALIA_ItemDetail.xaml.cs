/*
 * Shows the details of one read tag item on a page and returns to the list page that opened it. A
 * public constructor takes the item plus one of three list pages and remembers which one it was.
 * The close border puts that same list page back into the host's Content. A press-and-hold on a
 * button shows a help panel, and any tap on the page hides it again.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

// 빈 페이지 항목 템플릿에 대한 설명은 https://go.microsoft.com/fwlink/?LinkId=234238에 나와 있습니다.

namespace RFIDIM_Mobile
{
    public sealed partial class OBVALIA_ItemDetail : Page
    {
        /// <summary>
        /// Only the field for the list type passed to the constructor is set; the other two stay
        /// null.
        /// </summary>
        OBVALIA_List_CE obvalia_List_CE;
        OBVALIA_List_SSJS obvalia_List_SSJS;
        OBVALIA_List_MPJS obvalia_List_MPJS;

        /// <summary>
        /// These flags pick the return path in BrdEnd_Tapped. When neither is set, the page came
        /// from the MPJS constructor.
        /// </summary>
        bool isCheckListSSJS = false;
        bool isCheckListCE = false;
        /// <summary>
        /// Tracks whether grdTooltip is showing, so a page tap only hides it when it is open.
        /// </summary>
        bool isView_Tooltip = false;

        private OBVALIA_ItemDetail(OBVALIA_Login.TagReadInfo getItem)
        {
            this.InitializeComponent();
            // The public constructors run this one first, so the item is already displayed before
            // the list field and flag are set.
            ShowItemInfo(getItem);
        }

        public OBVALIA_ItemDetail(OBVALIA_Login.TagReadInfo getItem, OBVALIA_List_CE inputList_CE) : this(getItem)
        {
            obvalia_List_CE = inputList_CE;
            isCheckListCE = true;
        }

        public OBVALIA_ItemDetail(OBVALIA_Login.TagReadInfo getItem, OBVALIA_List_SSJS inputList_SSJS) : this(getItem)
        {
            obvalia_List_SSJS = inputList_SSJS;
            isCheckListSSJS = true;
        }

        public OBVALIA_ItemDetail(OBVALIA_Login.TagReadInfo getItem, OBVALIA_List_MPJS inputList_MPJS) : this(getItem)
        {
            obvalia_List_MPJS = inputList_MPJS;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
 
        }

        private void ShowItemInfo(OBVALIA_Login.TagReadInfo getItem)
        {
            /*0: DEPT_CD  3: ATCL_SIZ_CD  6: DEPT_NM  9: DEPO_PLC  12: CODE_CTN
             * 1: TAG_ID	4: ATCL_SIZ_NM	7: ATCL_CAT_CD 10: PURC_YMD	 13: SPEC_CD
             * 2: PURC_SNO  5: ATCL_SIZ_NO  8: ATCL_CAT_NO 11: CHG_AMT  14: COST_CTR_CD*/

            txtDeptName.Text = getItem.DEPT_NM;
            txtSerialNum.Text = getItem.PURC_SNO;
            // Joins the category and size numbers with a dash, so "12" and "3" display as "12-3".
            txtItemSpecNum.Text = getItem.ATCL_CAT_NO + "-" + getItem.ATCL_SIZ_NO;
            txtTagId.Text = getItem.TAG_ID;
            txtproductname.Text = getItem.ATCL_SIZ_NM;
            txtGainCode.Text = getItem.CODE_CTN;
            txtPurchasingYear.Text = getItem.PURC_YMD;
            txtPurchasingaMount.Text = getItem.CHG_AMT;
            txtSavePlace.Text = getItem.DEPO_PLC;
        }

        /// <summary>
        /// Returns to the list page instance that opened this detail page, so that page keeps its
        /// own state.
        /// </summary>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckListCE == true)
            {
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
            }
            else if (isCheckListSSJS == true)
            {
                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_SSJS;
            }
            else
            {
                // The MPJS list reaches the host through obvalia_List_MPJSHH rather than directly.
                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_MPJS;
            }
        }

        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip == true)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {

            // This checks for the exact Button type, so a control derived from Button does not
            // show the panel.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                // Any other button content still shows the panel, but with the text from its last
                // use.
                if ((sender as Button).Content.ToString() == "설정")
                {
                    txbTitle_Tooltip.Text = "설정";
                    txbContent_Tooltip.Text = "원하는 정보를 선택하였으면 클릭합니다.";
                }
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
            }
        }
    }
}
