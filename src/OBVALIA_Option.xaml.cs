/*
 * Lets the user adjust the RF power slider, toggle the other-department check and pick up to three
 * cascading options, then hands control back to the list page that opened it. Each public
 * constructor takes one of three list pages (CE, SSJS or MPJS) and remembers it, and the
 * isCheckListCE and isCheckListSSJS flags decide which one the close and setting handlers return
 * to. Pressing setting first writes the slider value to the HISTORY SQLite database and
 * Define.RFpower. It then copies the checkbox state into the list page, strips red rows when the
 * box is cleared, and puts that page back as the login host's content.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

// 빈 페이지 항목 템플릿에 대한 설명은 https://go.microsoft.com/fwlink/?LinkId=234238에 나와 있습니다.

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 자체적으로 사용하거나 프레임 내에서 탐색할 수 있는 빈 페이지입니다.
    /// </summary>
    public sealed partial class OBVALIA_Option : Page
    {
        /// <summary>
        /// 저장된 RF 출력을 슬라이더에 표시
        /// </summary>
        private OBVALIA_Option()
        {
            this.InitializeComponent();
            // If Define.RFpower does not parse, TryParse leaves rfPower at 0, so the slider starts
            // at zero.
            double.TryParse(Define.RFpower, out double rfPower);
            rfPowerSlider.Value = rfPower;
            // The text box shows the slider's own Value rather than the stored string.
            // Save_RF_Power later saves this text, so it must match the slider from the start.
            txtslider.Text = rfPowerSlider.Value.ToString();
        }

        /// <summary>
        /// The parameterless constructor runs first via this(), so the slider is already filled
        /// before the list page and checkbox are set.
        /// </summary>
        public OBVALIA_Option(OBVALIA_List_CE inputList_CE) : this()
        {
            obvalia_List_CE = inputList_CE;
            isCheckListCE = true;
            chbOtherDept.IsChecked = inputList_CE.isOtherDeptCheck;
        }

        public OBVALIA_Option(OBVALIA_List_SSJS inputList_SSJS) : this()
        {
            obvalia_List_SSJS = inputList_SSJS;
            isCheckListSSJS = true;
            chbOtherDept.IsChecked = inputList_SSJS.isOtherDeptCheck;
        }

        /// <summary>
        /// No flag is set here. Both flags stay false, so the tap handlers fall through to their
        /// MPJS branch.
        /// </summary>
        public OBVALIA_Option(OBVALIA_List_MPJS inputList_MPJS) : this()
        {
            obvalia_List_MPJS = inputList_MPJS;
            chbOtherDept.IsChecked = inputList_MPJS.isOtherDeptCheck;
        }

        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            
        }

        /// <summary>
        /// 확인 버튼을 누를 경우 이전 페이지로 돌아감.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Clearing Content before assigning the list page makes the assignment a real change,
            // even when the page was the previous content. The MPJS page is reached one level
            // deeper, through obvalia_List_MPJSHH.
            if (isCheckListCE)
            {
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
            }
            else if (isCheckListSSJS)
            {
                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_SSJS;
            }
            else
            {
                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_MPJS;
            }
        }

        enum Option
        {
            /// <summary>
            /// Only the first member is given a value; each later one counts up by one, so DEPO_PLC
            /// is 13.
            /// </summary>
            ATCL_SIZ_NM = 1,
            ATCL_CAT_NM,
            PURC_SNO,
            PURC_YMD,
            CODE_CTN,
            TAG_PROC,
            TAG_ID,
            DEPT_NM,
            CHG_AMT,
            ATCL_CAT_NO,
            ATCL_SIZ_NO,
            DEPT_CODE,
            DEPO_PLC
        }

        /// <summary>
        /// Index 0 means no choice in each combo box. Each flag records whether its box currently
        /// holds a real choice.
        /// </summary>
        private int selectedindex1 = 0, selectedindex2 = 0, selectedindex3 = 0;
        private bool indexflag1 = false;
        private bool indexflag2 = false;
        private bool indexflag3 = false;

        private void CmbOption1_Selected(object sender, SelectionChangedEventArgs e)
        {
            selectedindex1 = cmbOption1.SelectedIndex;
            // Example: choosing item 2 shows cmbOption2 reset to 0 and hides cmbOption3. Going
            // back to 0 hides both and clears all three flags.
            if (selectedindex1 != 0)
            {
                indexflag1 = true;

                cmbOption2.Visibility = Visibility.Visible;
                cmbOption3.Visibility = Visibility.Collapsed;

                cmbOption2.SelectedIndex = 0;
            }
            else
            {
                // The flag keeps an index of 0 from hiding anything when no choice was made
                // before, for example on the first selection event.
                if (indexflag1)
                {
                    cmbOption3.Visibility = Visibility.Collapsed;
                    cmbOption2.Visibility = Visibility.Collapsed;
                    indexflag1 = false;
                    indexflag2 = false;
                    indexflag3 = false;
                }
            }
        }

        private void CmbOption2_Selected(object sender, SelectionChangedEventArgs e)
        {
            selectedindex2 = cmbOption2.SelectedIndex;
            // Mirrors the first box one level down: a real choice reveals cmbOption3 at index 0,
            // and returning to 0 hides it again.
            if (selectedindex2 != 0)
            {
                indexflag2 = true;

                cmbOption3.Visibility = Visibility.Visible;

                cmbOption3.SelectedIndex = 0;
            }
            else
            {
                if (indexflag2)
                {
                    cmbOption3.Visibility = Visibility.Collapsed;
                    indexflag2 = false;
                    indexflag3 = false;
                }
            }
        }

        private void CmbOption3_Selected(object sender, SelectionChangedEventArgs e)
        {
            selectedindex3 = cmbOption3.SelectedIndex;
            if (selectedindex3 != 0)
            {
                indexflag3 = true;
            }
            else
            {
                indexflag3 = false;
            }
        }

        /// <summary>
        /// 설정 버튼을 누를 경우 RF_Power를 DB에 적용하고 타 부서 체크 여부를 반영한 후
        /// 이전 페이지로 돌아감.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdSetting_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The RF power is saved before returning, whichever list page opened this one.
            Save_RF_Power();

            if (isCheckListCE)
            {
                if (chbOtherDept.IsChecked == true)
                    obvalia_List_CE.isOtherDeptCheck = true;
                else
                {
                    //다시 타 품목 리스트 체크를 해제했을 때 RED 색상 삭제
                    List<OBVALIA_Login.TagReadInfo> wlist = obvalia_List_CE.listTagRead.Where(w => w.foregroundColor == "Red").ToList();
                    // The red rows are copied with ToList first, so listTagRead is not changed
                    // while it is still being enumerated.
                    foreach (var w in wlist)
                    {
                        obvalia_List_CE.listTagRead.Remove(w);
                    }

                    obvalia_List_CE.isOtherDeptCheck = false;
                    // Setting ItemsSource to null and back forces the list control to read the
                    // trimmed collection again. The count text is then updated to match.
                    obvalia_List_CE.listProduct.ItemsSource = null;
                    obvalia_List_CE.listProduct.ItemsSource = obvalia_List_CE.listTagRead;
                    obvalia_List_CE.textbGunsuCount.Text = obvalia_List_CE.listTagRead.Count.ToString();
                }


                // Both reading buffers are cleared whatever the checkbox state, so the list page
                // starts collecting tags again from empty.
                obvalia_List_CE.listTagIDReading.Clear();
                obvalia_List_CE.listTagReadSave.Clear();


                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
            }
            else if (isCheckListSSJS)
            {
                // For SSJS only the flag is copied; no rows are removed and the buffers are left
                // as they are.
                if (chbOtherDept.IsChecked == true)
                    obvalia_List_SSJS.isOtherDeptCheck = true;
                else
                    obvalia_List_SSJS.isOtherDeptCheck = false;


                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_SSJS.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_SSJS;
            }
            else
            {
                // Same steps as the CE branch, applied to listTagReadMPJS and the MPJS host.
                if (chbOtherDept.IsChecked == true)
                    obvalia_List_MPJS.isOtherDeptCheck = true;
                else
                {
                    //다시 타 품목 리스트 체크를 해제했을 때 RED 색상 삭제
                    List<OBVALIA_Login.TagReadInfo> wlist = obvalia_List_MPJS.listTagReadMPJS.Where(w => w.foregroundColor == "Red").ToList();
                    foreach (var w in wlist)
                    {
                        obvalia_List_MPJS.listTagReadMPJS.Remove(w);
                    }

                    obvalia_List_MPJS.isOtherDeptCheck = false;
                    obvalia_List_MPJS.listProduct.ItemsSource = null;
                    obvalia_List_MPJS.listProduct.ItemsSource = obvalia_List_MPJS.listTagReadMPJS;
                    obvalia_List_MPJS.textbGunsuCount.Text = obvalia_List_MPJS.listTagReadMPJS.Count.ToString();
                }


                obvalia_List_MPJS.listTagIDReading.Clear();
                obvalia_List_MPJS.listTagReadSave.Clear();


                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_MPJS.obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_MPJS;
            }
        }

        /// <summary>
        /// Set by Button_Holding and cleared by MainPage_Tapped, so any tap on the page hides a
        /// tooltip that is showing.
        /// </summary>
        bool isView_Tooltip = false;
        OBVALIA_List_CE obvalia_List_CE;
        OBVALIA_List_SSJS obvalia_List_SSJS;
        OBVALIA_List_MPJS obvalia_List_MPJS;
        /// <summary>
        /// Each constructor sets at most one of these flags; when both are false the MPJS page is
        /// the target.
        /// </summary>
        bool isCheckListCE = false;
        bool isCheckListSSJS = false;

        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        private void Button_Holding(object sender, Windows.UI.Xaml.Input.HoldingRoutedEventArgs e)
        {
            // The tooltip grid is shown for every held Button. Its text changes only for the
            // setting and close captions; any other button keeps the text already shown.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;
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


        private void Slider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
        {
            Slider slider = sender as Slider;
            if (slider != null)
            {
                // This text is what Save_RF_Power writes, so the saved power follows the last
                // value the slider reported.
                txtslider.Text = slider.Value.ToString();
            }
        }


        private void Save_RF_Power()
        {
            // The database file HISTORY sits under Define.startupPath_App. The using block
            // disposes the connection once the update has run.
            string path = System.IO.Path.Combine(Define.startupPath_App, "HISTORY");
            using (SQLiteConnection conn = new SQLiteConnection(path))
            {
                // The slider text is placed into the Define.SQL_RF_POWER_UPDATE format string as
                // argument {0}.
                string sql = string.Format(Define.SQL_RF_POWER_UPDATE,
                                            txtslider.Text);

                conn.Execute(sql);
                // Updating Define.RFpower lets the next option page start its slider at the saved
                // value without reading the database.
                Define.RFpower = txtslider.Text;
            }
        }
    }
}
