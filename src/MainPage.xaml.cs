/*
 * Builds the page, then swaps its content for an OBVALIA_Login given this page.
 */
using Windows.UI.Xaml.Controls;

namespace RFIDIM_Mobile
{
    //시작 페이지 : 로그인 페이지를 담는다
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
            this.Content = new OBVALIA_Login(this);
        }
    }
}
