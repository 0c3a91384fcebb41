/*
 * Applies a chosen state, date and reason to the items selected on the list page, then returns to
 * that page. The constructor copies the battery text and selected-item count and binds the state
 * combo box. Picking a state stores its code, and tapping the apply control writes one SQL
 * statement per selected item. After the user confirms the result dialog, checked tag reads are
 * removed from the list page, its list is re-bound, and that page is shown again. isCheckInsert
 * locks the page's handlers from the start of the writes until confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

// 빈 페이지 항목 템플릿에 대한 자세한 내용은 https://go.microsoft.com/fwlink/?LinkId=402352&clcid=0x412에 나와 있습니다.

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 자체적으로 사용하거나 프레임 내에서 탐색할 수 있는 빈 페지입니다.
    /// </summary>
    public sealed partial class OBVALIA_Next_BYGJ : Page
    {
        /// <summary>
        /// List page that opened this page; supplies the selected items, tag-read list and host
        /// whose Content is swapped to navigate back.
        /// </summary>
        OBVALIA_List_CE obvalia_List_CE;

        /// <summary>
        /// Stays null until a state is picked; BrdDoNotUse_Tapped refuses to write while it is
        /// null.
        /// </summary>
        string strStateCodeBYGJ;

        bool isView_Tooltip = false;

        /// <summary>
        /// Set true before the database writes and reset only after the dialog returns command Id
        /// 0; while true, back, combo and apply handlers return at once.
        /// </summary>
        bool isCheckInsert = false;

        public OBVALIA_Next_BYGJ(OBVALIA_List_CE inputList_CE)
        {
            this.InitializeComponent();
            obvalia_List_CE = inputList_CE;
            txbBattery.Text = inputList_CE.texbBattery.Text;
            txbBYGJCount.Text = inputList_CE.listSelectedItem.Count().ToString();

            cmbStateBYGJ.DisplayMemberPath = "state";
            cmbStateBYGJ.ItemsSource = inputList_CE.obvalia_Mobile_CEDlg.listProductState;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            // Clearing Content before assigning the list page replaces this page with it.
            obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
        }

        private void cmbStateBYGJ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isCheckInsert)
                return;

            // The combo's ItemsSource is this same list, so SelectedIndex maps directly to a state
            // entry.
            strStateCodeBYGJ = obvalia_List_CE.obvalia_Mobile_CEDlg.listProductState[(sender as ComboBox).SelectedIndex].statecode;
        }

        private void BrdDoNotUse_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            if (strStateCodeBYGJ == null)
            {
                // The dialog task is not awaited; the method returns so nothing is written without
                // a state.
                var task = MessageBox.Show("상태를 선택해 주세요.", "불용결정");
                return;
            }

            isCheckInsert = true;

            int nCheckedItem = obvalia_List_CE.listSelectedItem.Count();
            string dbPath = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
            using (var conn = new SQLite.SQLiteConnection(dbPath, false))
            {
                // Attaches the PDADB file from the app folder under the alias PDADB on this
                // connection before any statement runs.
                string PdaDB = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                conn.Execute(PdaDB);
                foreach (var item in obvalia_List_CE.listSelectedItem)
                {
                    // Each written item is also queued in listExcelSave.
                    obvalia_List_CE.listExcelSave.Add(item);
                    // Single quotes in the reason are doubled so it fits inside a quoted SQL
                    // literal; the date becomes an eight-digit year-month-day string.
                    string strsql = string.Format(Define.SQL_BYGJ_SET, Define.MacAdress, datePicker.Date.ToString("yyyyMMdd"), OBVALIA_Login.userinfo.id, strStateCodeBYGJ, (txbBYGJReason.Text ?? "").Replace("'", "''"), item.PURC_SNO);
                    conn.Execute(strsql);
                }
            }
            // ShowMessage is async void, so this returns before the user answers.
            ShowMessage(nCheckedItem);
        }

        async void ShowMessage(int nCheckedItem)
        {
            var messageDialog = new MessageDialog(string.Concat(nCheckedItem.ToString(), "건의 물품을 불용결정 하였습니다."), "불용결정");

            messageDialog.Commands.Clear();
            // The only command has Id 0, so the cleanup branch runs once the user presses it.
            messageDialog.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            var result = await messageDialog.ShowAsync();

            if ((int)result.Id == 0)
            {
                // Checked items are copied first so removing them does not change the list being
                // enumerated.
                List<OBVALIA_Login.TagReadInfo> deleteitems = obvalia_List_CE.listTagRead.Where(w => w.ischecked).ToList();

                foreach (var item in deleteitems)
                {
                    obvalia_List_CE.listTagRead.Remove(item);
                }

                obvalia_List_CE.isCheckSelectAll = false;
                obvalia_List_CE.ListFindItem.Clear();

                obvalia_List_CE.texbItem.Text = "";
                // Setting ItemsSource to null then back forces the list view to rebuild from the
                // trimmed list.
                obvalia_List_CE.listProduct.ItemsSource = null;
                obvalia_List_CE.listProduct.ItemsSource = obvalia_List_CE.listTagRead;

                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;

                obvalia_List_CE.textbGunsuCount.Text = obvalia_List_CE.listTagRead.Count.ToString();

                isCheckInsert = false;
            }
        }

        /// <summary>
        /// Any tap on the page hides a tooltip opened by a long press.
        /// </summary>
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
            // A long press on a button shows a tooltip whose text depends on the button's caption.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as Button).Content.ToString() == "불용결정")
                {
                    txbTitle_Tooltip.Text = "불용결정";
                    txbContent_Tooltip.Text = "불용결정이 완료됩니다.";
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
