/*
 * On launch, stores the local folder path in Define, then shows MainPage in the window.
 */
using Windows.ApplicationModel.Activation;
using Windows.Storage;
using Windows.UI.Xaml;

namespace RFIDIM_Mobile
{
    sealed partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        //시작 : DB 파일을 복사할 앱 로컬 폴더를 정하고 MainPage(로그인)를 띄운다
        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            // Set before MainPage is constructed, so its constructor's code already sees the path.
            Define.startupPath_App = ApplicationData.Current.LocalFolder.Path;
            Window.Current.Content = new MainPage();
            Window.Current.Activate();
        }
    }
}
