/*
 * Records a move request for the items selected on a list page. The user picks a department, move
 * type, product state, date and reason, and one SQL statement per selected item is run against a
 * SQLite database. The constructor fills the three combo boxes from lists held by the list page's
 * dialog object, and the selection handlers index those same lists to get codes. After the
 * inserts, a confirmation dialog removes checked tags from the list page and puts that page back
 * as the login frame's Content.
 */
#pragma warning disable CS1591

namespace RFIDIM_Mobile
{
    #region USING...

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Windows.Foundation;
    using Windows.Foundation.Collections;
    using Windows.Networking.BackgroundTransfer;
    using Windows.Storage;
    using Windows.UI.Input;
    using Windows.UI;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;
    using Windows.UI.Xaml.Navigation;
    using SQLite;
    using Windows.UI.Popups;
    #endregion

    
    public sealed partial class OBVALIA_Next_EDYC : Page
    {
        /// <summary>
        /// List page this page was opened from; it supplies the selected items and is the page
        /// shown again on close or completion.
        /// </summary>
        private OBVALIA_List_CE obvalia_List_CE;
        /// <summary>
        /// True while the tooltip grid is visible, so a page tap knows to hide it.
        /// </summary>
        private bool isView_Tooltip;
        /// <summary>
        /// Set before inserting and cleared only after the confirmation dialog is acknowledged;
        /// while true, every tap and selection handler returns early, so repeated taps cannot
        /// insert the rows twice.
        /// </summary>
        private bool isCheckInsert;

        /// <summary>
        /// Codes stay null until their combo box gets a selection; only the state code is checked
        /// before inserting, and SqlLiteral turns a null code into an empty string.
        /// </summary>
        private string strMajorDeptCode;
        private string strMoveCode;
        private string strStateCode;

        public OBVALIA_Next_EDYC(OBVALIA_List_CE inputList_CE)
        {
            this.InitializeComponent();
            this.obvalia_List_CE = inputList_CE;
            this.txbBattery.Text = inputList_CE.texbBattery.Text;
            // The count is read once, when the page is built.
            this.txbMoveCount.Text = inputList_CE.listSelectedItem.Count().ToString();

            // Each handler uses SelectedIndex to index the list bound here, so ItemsSource and the
            // list indexed in the handler must be the same list in the same order.
            this.cmbMajorDept.DisplayMemberPath = "majordept";
            this.cmbMajorDept.ItemsSource = inputList_CE.obvalia_Mobile_CEDlg.listTakeOverDept;
            this.cmbMove.DisplayMemberPath = "move";
            this.cmbMove.ItemsSource = inputList_CE.obvalia_Mobile_CEDlg.listMoveDivision;
            this.cmbState.DisplayMemberPath = "state";
            this.cmbState.ItemsSource = inputList_CE.obvalia_Mobile_CEDlg.listProductState;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            // Clearing Content first makes the following assignment a real change, so the list
            // page is shown again even if it was the previous value.
            this.obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            this.obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = this.obvalia_List_CE; 
        }

        private void CombMajorDept_Select(object sender, SelectionChangedEventArgs e)
        {
            if (isCheckInsert)
                return;

            // Assumes a real selection; a cleared selection gives SelectedIndex -1, which is out
            // of range.
            strMajorDeptCode = this.obvalia_List_CE.obvalia_Mobile_CEDlg.listTakeOverDept[(sender as ComboBox).SelectedIndex].deptcode;
        }

        private void cmbMove_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isCheckInsert)
                return;

            strMoveCode = this.obvalia_List_CE.obvalia_Mobile_CEDlg.listMoveDivision[(sender as ComboBox).SelectedIndex].movecode;
        }

        private void cmbState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isCheckInsert)
                return;

            strStateCode = this.obvalia_List_CE.obvalia_Mobile_CEDlg.listProductState[(sender as ComboBox).SelectedIndex].statecode;
        }

        private void BrdMoveRequest_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            if (strStateCode == null)
            {
                var task = MessageBox.Show("제품상태를 선택해 주세요.", "이동요청");
                return;
            }

            isCheckInsert = true;

            // Taken before the loop, so the dialog reports how many rows were processed.
            int nCheckedItem = this.obvalia_List_CE.listSelectedItem.Count();

            string strDBpath = Path.Combine(Define.startupPath_App, "MASTER");
         
            using (var db = new SQLiteConnection(strDBpath, false))
            {
                // Attaches the PDADB file from the same folder under the alias PDADB, so the
                // statement can reach tables in both files through one connection.
                var strAttach = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                db.Execute(strAttach);

                // Escaped once and reused for every row.
                string strMoveReason = SqlLiteral(this.txbMoveReason.Text);

                foreach(var row in this.obvalia_List_CE.listSelectedItem)
                {
                    // Each row is also added to listExcelSave.
                    this.obvalia_List_CE.listExcelSave.Add(row);

                    // Argument order fills placeholders {0} to {7} of SQL_EDYC_SET: MAC,
                    // department, date, user id, move code, state code, reason, PURC_SNO. The date
                    // is eight digits and is not escaped.
                    var sql = string.Format(Define.SQL_EDYC_SET, SqlLiteral(Define.MacAdress), SqlLiteral(strMajorDeptCode), this.datePicker.Date.ToString("yyyyMMdd"),
                                            SqlLiteral(OBVALIA_Login.userinfo.id), SqlLiteral(strMoveCode), SqlLiteral(strStateCode), strMoveReason, SqlLiteral(row.PURC_SNO));

                     db.Execute(sql);
                }
            }

            ShowMessage(nCheckedItem);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return (Convert.ToString(value) ?? string.Empty).Replace("'", "''");
        }

        private async void ShowMessage(int nCheckedItem)
        {
            var dialog = new MessageDialog($"{nCheckedItem}건의 물품을 이동요청 하였습니다.", "이동요청");
            dialog.Commands.Clear();
            // The only command has Id 0, so the check below passes when it is chosen.
            dialog.Commands.Add(new UICommand { Label = "확인", Id = 0 });

            var res = await dialog.ShowAsync();

            if ((int)res.Id == 0)
            {
                // ToList copies the checked entries first, so removing them does not change the
                // collection being enumerated.
                var RemoveList = this.obvalia_List_CE.listTagRead.Where(w => w.ischecked == true).ToList();

                foreach (var rmove in RemoveList)
                {
                    this.obvalia_List_CE.listTagRead.Remove(rmove);
                }

                this.obvalia_List_CE.isCheckSelectAll = false;

                this.obvalia_List_CE.ListFindItem.Clear();
                this.obvalia_List_CE.texbItem.Text = "";
                // Reset to null before reassigning so the list control rebinds to the changed
                // collection.
                this.obvalia_List_CE.listProduct.ItemsSource = null;
                this.obvalia_List_CE.listProduct.ItemsSource = this.obvalia_List_CE.listTagRead;

                this.obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                this.obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = this.obvalia_List_CE;

                // Refreshed after removal, e.g. 10 tags with 3 checked shows 7.
                this.obvalia_List_CE.textbGunsuCount.Text = this.obvalia_List_CE.listTagRead.Count.ToString();

                this.isCheckInsert = false;
            }
        }

        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Any tap on the page hides an open tooltip.
            if (isView_Tooltip == true)
            {
                this.grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            // Exact type comparison, so Button subclasses show no tooltip.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                this.grdTooltip.Visibility = Visibility.Visible;

                // Text is chosen by the button's Content string; any other label shows the grid
                // with its previous text.
                if ((sender as Button).Content.ToString() == "이동요청")
                {
                    txbTitle_Tooltip.Text = "이동요청";
                    txbContent_Tooltip.Text = "이동요청이 완료됩니다.";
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
