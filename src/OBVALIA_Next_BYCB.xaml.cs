/*
 * Lets the user step through the items selected on the list page and dispose of the one shown,
 * recording its sale details in a SQLite database. The constructor takes the list page and reads
 * its selected items, and it fills the sale division and sale area combo boxes from the parent
 * dialog's lists. Next and Back move a shared zero-based index with wraparound, and the combo
 * handlers store the chosen codes. The dispose tap writes the shown item's record and then shows a
 * dialog; on confirmation the item is removed from the list page's collections and that page is
 * refreshed, or reopened once no selected items remain.
 */
using Bluebird.Rfid.WinRTCom.CS;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

using System.IO;
using Windows.ApplicationModel.Core;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.Storage.Provider;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.Data.Json;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Documents;

using Windows.Foundation;
using Windows.System.Profile;

namespace RFIDIM_Mobile
{
    public sealed partial class OBVALIA_Next_BYCB : Page
    {
        /// <summary>
        /// Parent list page; its lists and controls are read and changed directly, and it is the
        /// page shown again on close.
        /// </summary>
        private OBVALIA_List_CE obvalia_List_CE;
        /// <summary>
        /// Codes taken from the combo selections; each stays null until its combo changes, and
        /// String.Format then renders it as empty text.
        /// </summary>
        private string strSellDivisioin, strSellArea;
        /// <summary>
        /// Zero-based position in listSelectedItem and a cached count of that list; the count is
        /// refreshed only after a disposal.
        /// </summary>
        int nSerialnumIndex, nSelectedItem;
        /// <summary>
        /// Set when a long press opens the tooltip, so that the next page tap knows to hide it.
        /// </summary>
        bool isView_Tooltip = false;
        public OBVALIA_Next_BYCB()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads index 0 at once, so it expects at least one selected item.
        /// </summary>
        public OBVALIA_Next_BYCB(OBVALIA_List_CE inputList_CE) : this()
        {
            obvalia_List_CE = inputList_CE;
            txbBattery.Text = inputList_CE.texbBattery.Text;

            nSelectedItem = obvalia_List_CE.listSelectedItem.Count();
            txbTotalNum.Text = nSelectedItem.ToString();
            nSerialnumIndex = 0;
            txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
            txbItemNum.Text = (nSerialnumIndex + 1).ToString();

            // Each combo lists display text from the same list its handler later indexes, so a
            // SelectedIndex points into the matching list.
            cmbSellDivision.DisplayMemberPath = "selldivision";
            cmbSellDivision.ItemsSource = obvalia_List_CE.obvalia_Mobile_CEDlg.listSellDivision;
            cmbSellArea.DisplayMemberPath = "sellarea";
            cmbSellArea.ItemsSource = obvalia_List_CE.obvalia_Mobile_CEDlg.listSellArea;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }

        /// <summary>
        /// Clears, then restores the login frame's content to the list page, returning there
        /// without disposing anything.
        /// </summary>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
        }


        private void cmbSellDivision_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the division code, not the shown text, for the database record.
            strSellDivisioin = obvalia_List_CE.obvalia_Mobile_CEDlg.listSellDivision[(sender as ComboBox).SelectedIndex].selldivisioncode;
        }

        private void cmbSellArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            strSellArea = obvalia_List_CE.obvalia_Mobile_CEDlg.listSellArea[(sender as ComboBox).SelectedIndex].sellareacode;
        }

        /// <summary>
        /// Wraps forward: with 3 items, index 2 goes to 3, fails the test and resets to 0, showing
        /// "1".
        /// </summary>
        private void BrdNext_Tapped(object sender, TappedRoutedEventArgs e)
        {
            nSerialnumIndex++;
            if (nSerialnumIndex < nSelectedItem)
            {
                txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
                txbItemNum.Text = (nSerialnumIndex + 1).ToString();
            }
            else
            {
                nSerialnumIndex = 0;
                txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
                txbItemNum.Text = (nSerialnumIndex + 1).ToString();
            }
        }


        /// <summary>
        /// Wraps backward: with 3 items, index 0 goes to -1 and is set to 2, showing "3".
        /// </summary>
        private void BrdBack_Tapped(object sender, TappedRoutedEventArgs e)
        {
            nSerialnumIndex--;
            if (nSerialnumIndex < 0)
            {
                nSerialnumIndex = nSelectedItem - 1;
                txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
                txbItemNum.Text = (nSerialnumIndex + 1).ToString();
            }
            else
            {
                txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
                txbItemNum.Text = (nSerialnumIndex + 1).ToString();
            }
        }
        //불용처분...
        private void BrdUnused_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Queues every selected entry whose serial matches the one shown, including
            // duplicates, in listExcelSave.
            foreach (OBVALIA_Login.TagReadInfo tagRead in obvalia_List_CE.listSelectedItem)
            {
                if (tagRead.PURC_SNO == txbSerialNum.Text)
                {
                    obvalia_List_CE.listExcelSave.Add(tagRead);
                }
            }

            // Opens the MASTER database under the app's startup path, and PDADB is attached beside
            // it so one statement can reach both.
            string strPath = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
            using (var conn = new SQLite.SQLiteConnection(strPath, false))
            {
                string strDB = String.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                conn.Execute(strDB);

                // Fills the format string Define.SQL_BYCB_SET; user-typed text and the combo codes
                // go through SqlText, and the date is written as yyyyMMdd, for example 20240105.
                string strQry_Insert = String.Format(Define.SQL_BYCB_SET,
             Define.MacAdress,
              SqlText(strSellArea), SqlText(txbSellPrice.Text), datePicker.Date.ToString("yyyyMMdd"), OBVALIA_Login.userinfo.id, SqlText(strSellDivisioin),
             SqlText(txbCostCheck.Text), SqlText(txbSellReason.Text), SqlText(txbSerialNum.Text)
             );

                conn.Execute(strQry_Insert);
            }

            // The dialog runs after the database work, and this method returns without waiting for
            // it.
            ShowMessage();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil; null comes back as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        // 불용처분 한 물품 정보 Message 표시
        async void ShowMessage()
        {
            var messageDialog = new MessageDialog("[" + txbSerialNum.Text + "] 물품을\n    불용처분 하였습니다.", "불용처분 내용");
            messageDialog.Commands.Clear();
            messageDialog.Commands.Add(new UICommand { Label = "확인", Id = 0 });

            // The dialog holds one command with Id 0, so closing it through that command runs the
            // clean-up below.
            IUICommand command = await messageDialog.ShowAsync();

            if ((int)command.Id == 0)
            {
                // Copies the matches to a separate list first, because removing from listTagRead
                // while enumerating it would throw.
                List<OBVALIA_Login.TagReadInfo> tagreadlist = (from w in obvalia_List_CE.listTagRead
                                                           where w.PURC_SNO == txbSerialNum.Text
                                                           select w).ToList();

                foreach (OBVALIA_Login.TagReadInfo item in tagreadlist)
                {
                    obvalia_List_CE.listTagRead.Remove(item);
                }

                // Removes every selected entry with the shown serial, so duplicates go with it and
                // the count shrinks.
                obvalia_List_CE.listSelectedItem.RemoveAll(w => w.PURC_SNO == txbSerialNum.Text);

                obvalia_List_CE.isCheckSelectAll = false;

                obvalia_List_CE.ListFindItem.Clear();
                obvalia_List_CE.texbItem.Text = "";

                // Clearing ItemsSource before assigning it again rebinds the list view so the
                // removed items disappear.
                obvalia_List_CE.listProduct.ItemsSource = null;
                obvalia_List_CE.listProduct.ItemsSource = obvalia_List_CE.listTagRead;

                obvalia_List_CE.textbGunsuCount.Text = obvalia_List_CE.listTagRead.Count.ToString();

                // If items remain, the cached count is refreshed and the view starts again at the
                // first item.
                if (obvalia_List_CE.listSelectedItem.Count() > 0)
                {
                    nSelectedItem = obvalia_List_CE.listSelectedItem.Count();
                    txbTotalNum.Text = nSelectedItem.ToString();

                    nSerialnumIndex = 0;
                    txbSerialNum.Text = obvalia_List_CE.listSelectedItem[nSerialnumIndex].PURC_SNO;
                    txbItemNum.Text = (nSerialnumIndex + 1).ToString();

                }
                else
                {
                    // With nothing left to show, returns to the list page the same way closing
                    // does.
                    obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                    obvalia_List_CE.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_CE;
                }
            }
        }

        /// <summary>
        /// Any tap on the page hides an open tooltip.
        /// </summary>
        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }
        /// <summary>
        /// Only a control of type Button exactly gets a tooltip; its text is chosen by the button's
        /// caption.
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Button))
            {
                // 툴팁 설명을 보여준다.
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;
                // A caption that matches none of these shows the panel with the previous tooltip
                // text.
                if ((sender as Button).Content.ToString() == "불용처분")
                {
                    txbTitle_Tooltip.Text = "불용처분";
                    txbContent_Tooltip.Text = "불용처분이 완료됩니다.";
                }
                else if ((sender as Button).Content.ToString() == "이전")
                {
                    txbTitle_Tooltip.Text = "이전";
                    txbContent_Tooltip.Text = "이전 물품(내용)을 확인합니다.";
                }
                else if ((sender as Button).Content.ToString() == "다음")
                {
                    txbTitle_Tooltip.Text = "다음";
                    txbContent_Tooltip.Text = "다음 물품(내용)을 확인합니다.";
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
