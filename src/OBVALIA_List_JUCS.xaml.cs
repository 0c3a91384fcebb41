/*
 * Lets the user tick entries in the work-cancel list, writes a cancellation for each ticked entry
 * to the local SQLite files, and then removes those entries from the list. The page binds directly
 * to the parent dialog's listWorkCancle, so removals made here also change the parent's list. A
 * cancel runs in this order: the tap handler sets isCheckDel, StartMessage confirms and writes to
 * the database, and ShowMessage reports the count, prunes the list and clears isCheckDel. While
 * isCheckDel is set, taps on close, select-all and sort return early. Holding a control or
 * double-tapping a row shows a tooltip panel, and any later tap on the page hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 작업취소 페이지
    /// </summary>
    public sealed partial class OBVALIA_List_JUCS : Page
    {
        /// <summary>
        /// The parent dialog that owns the shared list and the login page that this page swaps back
        /// to on close.
        /// </summary>
        OBVALIA_Mobile_CEDlg obvalia_Mobile_CEDlg = null;
        /// <summary>
        /// Filled by StartMessage and read by ShowMessage for the reported count, so ShowMessage
        /// must only run after StartMessage has set it.
        /// </summary>
        List<OBVALIA_Mobile_CEDlg.WorkCancleInfo> listSelectedItem = null;

        bool isView_Tooltip = false;
        bool isCheckSelectAll = false;
        /// <summary>
        /// Re-entry guard for a running cancel. It is set in BrdWorkCancle_Tapped and cleared
        /// either on the empty-list path or at the end of ShowMessage.
        /// </summary>
        bool isCheckDel = false;
        GridViewHeaderItem _lastHeaderClicked;
        /// <summary>
        /// Direction used at the last header tap: false means descending and true means ascending.
        /// It works with _lastHeaderClicked to flip the order on repeated taps.
        /// </summary>
        bool _lastDirection;

        public OBVALIA_List_JUCS(OBVALIA_Mobile_CEDlg inputCEDlg)
        {
            this.InitializeComponent();
            obvalia_Mobile_CEDlg = inputCEDlg;
            txbBattery.Text = inputCEDlg.texbBattery.Text;
            // Binds the parent's list itself rather than a copy, so the page and the parent see
            // the same entries.
            lstWorkCancle.ItemsSource = inputCEDlg.listWorkCancle;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {


        }


        /// <summary>
        /// 선택한 물품을 작업취소하는 기능
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdWorkCancle_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckDel) return;
            isCheckDel = true; //중복 호출을 방지
            // With an empty list there is nothing to confirm, so the guard is released at once.
            // Otherwise it stays set until ShowMessage finishes.
            if (obvalia_Mobile_CEDlg.listWorkCancle.Count() < 1)
            {
                var x = MessageBox.Show("작업취소할 물품이 없습니다.", "작업취소");
                isCheckDel = false;
            }
            else
                StartMessage();
        }

        /// <summary>
        /// 시작전에 메시지
        /// </summary>
        async void StartMessage()
        {
            var messageDialog = new MessageDialog(this.txbTopName.Text + " 시작합니다. \n확인버튼을 누르고 잠시만 기다려주세요.", this.txbTopName.Text);
            // Add commands and set their command ids
            messageDialog.Commands.Clear();
            messageDialog.Commands.Add(new UICommand("확인") { Id = 0 });
            var result = await messageDialog.ShowAsync();

            // The dialog offers only the command with Id 0, so dismissing it by that button is
            // what triggers the database work.
            if ((int)result.Id == 0)
            {
                String dbPath_master = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
                var PDAdatabase = new SQLite.SQLiteConnection(dbPath_master, false);
                try
                {
                    // Attaches the second database file under the schema name PDADB on the same
                    // connection, so one connection can reach both files. Single quotes in the
                    // path are doubled so the quoted file name stays valid SQL.
                    string _sql = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App.Replace("'", "''"));
                    PDAdatabase.Execute(_sql);

                    // Only ticked entries are cancelled, and this list is kept for the count shown
                    // afterwards.
                    listSelectedItem = obvalia_Mobile_CEDlg.listWorkCancle.Where(w => w.ischecked == true).ToList();
                    foreach (var w in listSelectedItem)
                    {
                        // A null PURC_SNO becomes an empty string, and quotes are doubled before
                        // the value is placed into the statement text. For example, A'1 becomes
                        // A''1.
                        var sql_JUCS_SET = String.Format(Define.SQL_JUCS_SET, (w.PURC_SNO ?? string.Empty).Replace("'", "''"));
                        PDAdatabase.Execute(sql_JUCS_SET);
                    }
                }
                finally
                {
                    // The connection is closed whether or not a statement throws.
                    PDAdatabase.Dispose();
                }
                ShowMessage();
            }
        }

        /// <summary>
        /// DB 저장후 메시지
        /// </summary>
        async void ShowMessage()
        {
            string itemProcCount = listSelectedItem.Count() + " 건의 물품을 작업취소 하였습니다.";

            var messageDialog = new MessageDialog(itemProcCount, "작업취소");
            // Add commands and set their command ids
            messageDialog.Commands.Clear();
            messageDialog.Commands.Add(new UICommand("확인") { Id = 0 });
            var result = await messageDialog.ShowAsync();

            if ((int)result.Id == 0)
            {
                // Removes the same ticked entries that were written to the database from the
                // shared list.
                obvalia_Mobile_CEDlg.listWorkCancle.RemoveAll(w => w.ischecked == true);
                isCheckSelectAll = false;
                // Setting ItemsSource to null first makes the view rebind. Reassigning the same
                // List instance alone gives the control no new reference to refresh from. This
                // also restores the unsorted list if a sort had replaced it.
                this.lstWorkCancle.ItemsSource = null;
                this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle;
                isCheckDel = false;
            }
        }


        /// <summary>
        /// DB 파일을 백업하고 메인화면으로 이동.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Closing is blocked while a cancel is running.
            if (isCheckDel) return;

            obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();
            obvalia_Mobile_CEDlg.textCount.Text = obvalia_Mobile_CEDlg.GetSyncCount();
            // Clearing Content before setting it to the parent dialog returns the login page's
            // content to the main screen.
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Mobile_CEDlg;
        }


        /// <summary>
        /// 전체 체크시키는 기능
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrdSelectAll_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (obvalia_Mobile_CEDlg.listWorkCancle.Count() < 1) return;

            if (isCheckDel) return;

            if (!isCheckSelectAll)
            {
                isCheckSelectAll = true;
                // The lambda assigns instead of comparing, and ToList forces the lazy Where to run
                // it on every entry. Each entry becomes ticked, and the resulting list is
                // discarded.
                obvalia_Mobile_CEDlg.listWorkCancle.Where(w => w.ischecked = true).ToList();
            }
            else
            {
                isCheckSelectAll = false;
                // Same mechanism with false: every entry is unticked, the predicate matches
                // nothing, and the empty result is discarded.
                obvalia_Mobile_CEDlg.listWorkCancle.Where(w => w.ischecked = false).ToList();
            }
        }

        /// <summary>
        /// 툴팁 꺼주기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            // The exact runtime type is compared, so the tooltip text is chosen only for plain
            // Button and TextBlock senders.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as Button).Content.ToString() == "작업취소")
                {
                    txbTitle_Tooltip.Text = "작업취소";
                    txbContent_Tooltip.Text = "선택한 작업 내용을 취소합니다.";

                }
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";

                }
            }
            else if (sender.GetType() == typeof(TextBlock))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as TextBlock).Text == "전체선택")
                {
                    txbTitle_Tooltip.Text = "전체선택";
                    txbContent_Tooltip.Text = "전체 물품을 선택 또는 해제 합니다.";
                }
            }
        }

        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (obvalia_Mobile_CEDlg.listWorkCancle.Count() < 1) return;

            if (isCheckDel) return;

            GridViewHeaderItem headerClicked = sender as GridViewHeaderItem;

            if (headerClicked != null)
            {
                bool direction;
                // Tapping the same header alternates the order. For example, the first tap on 규격명
                // sorts descending, the second ascending, the third descending again. Tapping a
                // different header always starts with descending.
                if (headerClicked == _lastHeaderClicked && _lastDirection == false)
                    direction = true;
                else
                    direction = false;
                switch (headerClicked.Content.ToString())
                {
                    case "규격명":
                        if (!direction)
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            // Each sort binds a new sorted copy, so the shared list keeps its
                            // original order.
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderByDescending(x => x.ATCL_CAT_NM).ToList();
                        }
                        else
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderBy(x => x.ATCL_CAT_NM).ToList();
                        }

                        break;
                    case "구입일련번호":
                        if (!direction)
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderByDescending(x => x.PURC_SNO).ToList();
                        }
                        else
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderBy(x => x.PURC_SNO).ToList();
                        }

                        break;
                    case "취득구분":
                        if (!direction)
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderByDescending(x => x.CODE_CTN).ToList();
                        }
                        else
                        {
                            this.lstWorkCancle.ItemsSource = null;
                            this.lstWorkCancle.ItemsSource = obvalia_Mobile_CEDlg.listWorkCancle.OrderBy(x => x.CODE_CTN).ToList();
                        }

                        break;
                    default:
                        break;
                }

                // Recorded even when the header text matches no case, so the next tap on that
                // header sorts ascending only if its last direction was false.
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

        private void Sort(string sortBy, bool direction)
        {
        }


        private void Item_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            var listview = sender as ListView;
            // Uses the list's current selection rather than the tapped element, and returns
            // without a tooltip when nothing is selected.
            var item = listview.SelectedItem as OBVALIA_Mobile_CEDlg.WorkCancleInfo;
            if (item == null) return;

            isView_Tooltip = true;
            grdTooltip.Visibility = Visibility.Visible;
            txbTitle_Tooltip.Text = "취득구분 : " + item.CODE_CTN;
            txbContent_Tooltip.Text = item.ATCL_CAT_NM;
        }
    }
}
