/*
 * Lets the user pick one or more departments from the login page's department list, filter that
 * list by code or name, sort it by column, and hand the choice back to the list page that opened
 * it. Each constructor receives a target TextBlock and one of two list pages, binds the department
 * list to the login's shared listDeptInfo, and raises a flag naming which page owns this
 * selection. Most later methods branch on that flag. The checked state lives on the shared
 * DeptInfo items: CheckedItem reads it and CheckBoxToFalse resets it before control returns.
 * Confirming writes the chosen name into the target TextBlock, resets the owner page's read and
 * product data, and makes the owner page the login's Content again, while closing only clears the
 * checks and returns.
 */
using System;
using System.Collections.Generic;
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

namespace RFIDIM_Mobile
{
    public sealed partial class OBVALIA_Dept_CE : Page
    {
        /// <summary>
        /// Belongs to the calling list page; confirming a selection overwrites its Text with the
        /// chosen department name.
        /// </summary>
        TextBlock txbdeptName; //부서이름 컨트롤 할 TextBlock 변수

        /// <summary>
        /// Only one of these two is set, by whichever constructor ran, and the other stays null, so
        /// code must test isCheckListce or isCheckListssjs before using either.
        /// </summary>
        OBVALIA_List_SSJS obvalia_list_ssjs;
        OBVALIA_List_CE obvalia_list_ce;
        /// <summary>
        /// Set when a long press shows the tooltip grid; MainPage_Tapped reads it so that a tap
        /// hides the grid only while it is shown.
        /// </summary>
        private Boolean isView_Tooltip = false;
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }
        /// <summary>
        /// Used by the SSJS list page; on this path DeptSelectSSJS accepts exactly one department.
        /// </summary>
        public OBVALIA_Dept_CE(TextBlock inputTextDeptNamessjs, OBVALIA_List_SSJS inputList_ssjs)
        {
            this.InitializeComponent();

            txbdeptName = inputTextDeptNamessjs;
            txbdeptName.Focus(FocusState.Programmatic);

            obvalia_list_ssjs = inputList_ssjs;
            this.lstDeptSelect.ItemsSource = null;
            // The list binds to the login page's listDeptInfo itself rather than a copy, so check
            // marks kept on those items persist until CheckBoxToFalse resets them.
            lstDeptSelect.ItemsSource = inputList_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo;
            // Field initializers for these flags run before the constructor body, so this
            // assignment is what decides the owner page even though the fields are declared
            // further down.
            isCheckListssjs = true;
        }

        /// <summary>
        /// Used by the CE list page; this path accepts several departments and stores all of them
        /// in that page's listTitleDeptName.
        /// </summary>
        public OBVALIA_Dept_CE(TextBlock inputTextDeptName, OBVALIA_List_CE inputList_ce)
        {
            this.InitializeComponent();

            txbdeptName = inputTextDeptName;
            txbdeptName.Focus(FocusState.Programmatic);

            obvalia_list_ce = inputList_ce;
            this.lstDeptSelect.ItemsSource = null;
            lstDeptSelect.ItemsSource = inputList_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo;
            isCheckListce = true;
        }

        /// <summary>
        /// Exactly one of these is true after construction, naming the page that receives the
        /// result.
        /// </summary>
        private Boolean isCheckListssjs = false;
        private Boolean isCheckListce = false;
        //체크된 부서 정보 담을 리스트
        private List<OBVALIA_Login.DeptInfo> listDeptInfo = null;
        //검색부서 정보 담을 리스트
        private List<OBVALIA_Login.DeptInfo> listFind = null;

        /// <summary>
        /// Close button: discards the current check marks and shows the owner list page again
        /// without touching its department or read data.
        /// </summary>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            CheckBoxToFalse();
            if (isCheckListce)
            {
                // Content is set to null and then to the stored page instance, so the owner page
                // object, with its existing state, replaces this selection page.
                obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_list_ce;
            }
            else
            {
                obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_list_ssjs;
            }
        }

        /// <summary>
        /// Shows a one-button dialog and awaits its dismissal; because it is async void, a caller
        /// cannot wait for it or observe its exceptions.
        /// </summary>
        private async void ProgramClose()
        {
            var messageDialog = new MessageDialog("현재창을 종료합니다.");

            await messageDialog.ShowAsync();
        }

        /// <summary>
        /// Confirm button: rebuilds listDeptInfo from the checked items, then either rejects an
        /// empty selection, applies one or more departments to the CE page, or hands off to
        /// DeptSelectSSJS.
        /// </summary>
        private void BrdDeptSelect_Tapped(object sender, TappedRoutedEventArgs e)
        {
            CheckedItem();
            // CheckedItem must run first, since listDeptInfo is null until it assigns it.
            if (listDeptInfo.Count < 1)//아무것도 선택되지 않았다면
            {
                var messageBox = MessageBox.Show("부서를 선택해 주세요.", "부서선택");
            }
            else if (isCheckListce)// 재고조회 페이지이면
            {
                obvalia_list_ce.listTitleDeptName.Clear();

                foreach (var item in listDeptInfo)
                {
                    obvalia_list_ce.listTitleDeptName.Add(item);
                }
                // Index 0 is safe because the empty case was handled above and listTitleDeptName
                // was just filled. Example: checking A and B gives "A . . ." with the title border
                // shown, while checking only A gives "A" with no border.
                string s = obvalia_list_ce.listTitleDeptName[0].deptname;
                if (listDeptInfo.Count > 1)//부서를 여러개 체크했다면
                {
                    txtBorderThickness();
                    txbdeptName.Text = s + " . . .";
                }
                else//부서를 한개만 체크했다면
                {
                    txtUnBorderThickness();
                    txbdeptName.Text = s;
                }

                //체크된 리스트 체크해제
                CheckBoxToFalse();

                // All earlier read results are dropped because they belonged to the previous
                // department set.
                obvalia_list_ce.textbGunsuCount.Text = "0"; //조회 개수 0 으로
                obvalia_list_ce.listTagRead.Clear(); //읽었던 태그 리스트 비움
                obvalia_list_ce.listTagIDReading.Clear(); //읽은 태그 리스트 비움
                obvalia_list_ce.listSaveProductTagID.Clear();
                obvalia_list_ce.listTagReadSave.Clear();
                obvalia_list_ce.listProduct.ItemsSource = null; //물품정보 리스트를 비움
                obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.Content = null; //현재 페이지 (부서선택) 비움
                obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_list_ce; //재고조회 출력
            }
            else// 수시조사 페이지이면
            {
                DeptSelectSSJS();
            }
        }

        /// <summary>
        /// Reached only with at least one checked item, since BrdDeptSelect_Tapped rejects an empty
        /// list; with two or more it shows a warning and leaves both the checks and the page as
        /// they are.
        /// </summary>
        private void DeptSelectSSJS()//수시조사
        {
            if (listDeptInfo.Count() > 1)//부서를 여러개 체크했다면
            {
                var messageBox = MessageBox.Show("한 부서만 선택해 주세요.", "부서선택");
            }
            else
            {
                string productdeptname = "";
                // With exactly one item the loop runs once, passing that department's name and
                // code to the SSJS page; isCheckDept marks that a department has been chosen.
                foreach (var item in listDeptInfo)
                {
                    productdeptname = item.deptname;
                    obvalia_list_ssjs.strDeptCode = item.deptcode;
                    obvalia_list_ssjs.isCheckDept = true;
                }
                // No border or trailing dots are set on this path because only one name can
                // appear.
                txbdeptName.Text = productdeptname;
                // Resetting the checks here is safe because listDeptInfo is a separate list that
                // already holds the chosen items.
                CheckBoxToFalse();

                obvalia_list_ssjs.listExcelSave.Clear(); //읽혔던 정보들 리스트 비움
                obvalia_list_ssjs.listTagIDReading.Clear(); //읽었던 태그ID 리스트 비움
                obvalia_list_ssjs.listProductInfoSSJS.Clear(); //물품정보 위한 리스트 비움
                obvalia_list_ssjs.textProductCount.Text = "0"; //전체조사시, 물품정보수 0으로
                obvalia_list_ssjs.textCheckCount.Text = "0"; //조사시, 조사된 카운트 0 으로
                obvalia_list_ssjs.productCount = 0; //조사된 개체의 정보를 0으로
                obvalia_list_ssjs.listProductSSJS.ItemsSource = null; //물품정보 리스트를 비움
                obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.Content = null; //현재 페이지 (부서선택) 비움
                obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_list_ssjs; //수시조사 출력
                // Shown after the SSJS page is back in place, as a prompt for the next step.
                var messageBox = MessageBox.Show("물품조회 클릭후 읽기 버튼을 눌러주세요.", "수시조사");
            }


        }

        /// <summary>
        /// Filters the login page's department list to items whose ischecked is true. The result is
        /// a new List, so adding or removing entries in the source list later does not change it.
        /// </summary>
        private void CheckedItem()//체크된 부서 담을 리스트를 생성
        {
            if (isCheckListce)//재고조사 페이지이면
            {
                listDeptInfo = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.ischecked).ToList();
            }
            else if (isCheckListssjs)
            {
                listDeptInfo = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.ischecked).ToList();
            }
        }




        /// <summary>
        /// Called when a single department is chosen; a thickness of 0 hides the border around the
        /// owner page's title.
        /// </summary>
        private void txtUnBorderThickness()//텍스트 박스의 테두리 숨김
        {
            if (isCheckListce)
            {
                obvalia_list_ce.borderTitle.BorderThickness = new Thickness(0);
            }
            else if (isCheckListssjs)
            {
                obvalia_list_ssjs.borderTitle.BorderThickness = new Thickness(0);
            }
        }

        /// <summary>
        /// Called when several departments are chosen, so the visible border and the trailing dots
        /// together mark a multiple selection.
        /// </summary>
        private void txtBorderThickness()//텍스트 박스의 테두리 보여줌
        {
            if (isCheckListce)
            {
                obvalia_list_ce.borderTitle.BorderThickness = new Thickness(0.6);
            }
            else if (isCheckListssjs)
            {
                obvalia_list_ssjs.borderTitle.BorderThickness = new Thickness(0.6);
            }
        }

        /// <summary>
        /// Clears the check state on every shared department item of the owner page.
        /// </summary>
        private void CheckBoxToFalse()//리스트 체크박스를 체크해제
        {
            if (isCheckListce)
            {
                // The predicate assigns false to ischecked and returns false. ToList forces the
                // whole list to be enumerated, so every item is reset, and the empty result is
                // discarded.
                obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.ischecked = false).ToList();
            }
            else if (isCheckListssjs)
            {
                obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.ischecked = false).ToList();
            }
        }

        /// <summary>
        /// Runs on each text change and rebuilds listFind from the full shared list, so a longer
        /// input never filters only an earlier result.
        /// </summary>
        private void txtInputDeptName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isCheckListce)
            {
                // Codes are searched first, and names only when no code contains the text;
                // Contains is case-sensitive. Example: input "10" that appears in some codes shows
                // only those items, even if other names also contain "10". An empty box matches
                // every code and shows the whole list again.
                listFind = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptcode.Contains(txtInputDeptName.Text)).ToList();
                if (listFind.Count == 0)
                    listFind = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptname.Contains(txtInputDeptName.Text)).ToList();
            }
            else if (isCheckListssjs)
            {
                listFind = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptcode.Contains(txtInputDeptName.Text)).ToList();
                if (listFind.Count == 0)
                    listFind = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptname.Contains(txtInputDeptName.Text)).ToList();
            }
            // ItemsSource is cleared before the new list is assigned so the view rebinds. listFind
            // stays set afterwards, and header sorting then works on it instead of the full list.
            this.lstDeptSelect.ItemsSource = null;
            lstDeptSelect.ItemsSource = listFind;
        }

        private void BrdDeptFind_Tapped(object sender, TappedRoutedEventArgs e)
        {
        }





        /// <summary>
        /// Any tap on the page hides a tooltip opened by Button_Holding.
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
        /// Chooses the tooltip text by the sender's exact type and by the Button caption or TextBox
        /// name. The grid is made visible before the caption is checked, so an unmatched sender
        /// shows whatever text was there before.
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)//버튼 포인트 오버시 툴팁 설명
        {
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                this.grdTooltip.Visibility = Visibility.Visible;
                if ((sender as Button).Content.ToString() == "부서선택")
                {
                    txbTitle_Tooltip.Text = "부서선택";
                    txbContent_Tooltip.Text = "체크된 부서를 선택합니다.";
                }
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                isView_Tooltip = true;
                this.grdTooltip.Visibility = Visibility.Visible;
                if ((sender as TextBox).Name == "txtInputDeptName")
                {
                    txbTitle_Tooltip.Text = "검색창";
                    txbContent_Tooltip.Text = "검색할 부서명 또는 부서코드를 입력해 주세요.";
                }
            }
        }





        /// <summary>
        /// Header tapped most recently, compared by reference to decide whether a tap repeats the
        /// same column.
        /// </summary>
        private GridViewHeaderItem _lastHeaderClicked = null;
        /// <summary>
        /// Direction used on that tap: false means descending, true means ascending.
        /// </summary>
        private bool _lastDirection = false;
        /// <summary>
        /// Rebinds the department list sorted by the tapped column, with the header caption
        /// choosing deptname, deptcode or deptdelymd as the key. The first tap on a column sorts
        /// descending, and each repeat tap on the same header flips the order. Example: tapping
        /// name, name, then code gives descending, ascending, then descending.
        /// </summary>
        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GridViewHeaderItem thisHeaderItem = sender as GridViewHeaderItem;
            if (thisHeaderItem != null)
            {
                var direction = false;
                // Only a repeat tap on the same header object reverses the order. Tapping A, then
                // B, then A again sorts A descending, because _lastHeaderClicked is B at that
                // point.
                if (ReferenceEquals(thisHeaderItem, _lastHeaderClicked))
                {
                    direction = !_lastDirection;
                }
                // A caption that matches no case sorts nothing, but it still updates the
                // last-header state below.
                switch (thisHeaderItem.Content.ToString())
                {
                    // In every case, listFind is sorted when a search has run; otherwise the owner
                    // page's full list is sorted. OrderBy returns a new list, so the shared source
                    // keeps its order.
                    case "부서":
                        if (isCheckListssjs)
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        else
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptname).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        break;
                    case "부서코드":
                        if (isCheckListssjs)
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        else
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptcode).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        break;
                    // Keyed on deptdelymd, with the same choice between listFind and the full list
                    // as the other cases.
                    case "말소일":
                        if (isCheckListssjs)
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ssjs.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        else
                        {
                            if (!direction)
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderByDescending(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderByDescending(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                            }
                            else
                            {
                                lstDeptSelect.ItemsSource = null; //정렬 위해, 비우고 갱신
                                if (listFind != null)
                                {
                                    lstDeptSelect.ItemsSource = listFind.OrderBy(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                                else
                                {
                                    lstDeptSelect.ItemsSource = obvalia_list_ce.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.OrderBy(x => x.deptdelymd).ToList(); //정렬된 리스트 출력
                                }
                            }
                        }
                        break;
                }

                // Stored after sorting so the next tap can tell whether it repeats this header and
                // which way to flip.
                _lastHeaderClicked = thisHeaderItem;
                _lastDirection = direction;
            }
        }



        private void Sort(string sortBy, bool direction)
        {
        }
    }
}
