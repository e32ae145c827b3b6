/*
 * Code-behind for the main window: wires the folder buttons, the output-folder checkbox and the
 * convert button to MainViewModel, and animates a GIF resource frame by frame. The constructor
 * runs GifImage before setting DataContext to a new MainViewModel. The view model thus replaces
 * the window that GifImage sets as DataContext, and every handler's type check finds it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DataSamplerFilesConverterUtrfToExcel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private int _frameIndex = 0;
        DispatcherTimer _timer;

        public MainWindow()
        {
            InitializeComponent();
            GifImage();
            DataContext = new MainViewModel();
        }

        private void Button_Click_Input(object sender, RoutedEventArgs e)
        {
            if (DataContext is MainViewModel)
            {
                var model = DataContext as MainViewModel;

                model.UtrfFilesPath = model.ShowFolderBrowseDialog(true, null);
                // With the separate-output checkbox unchecked, the output folder follows the
                // chosen input folder.
                if (!anotherFolderCheckBox.IsChecked.Value)
                {
                    model.ExcelFilesPath = model.UtrfFilesPath;
                }
            }
        }

        private void Button_Click_Output(object sender, RoutedEventArgs e)
        {
            if (DataContext is MainViewModel)
            {
                var model = DataContext as MainViewModel;

                model.ExcelFilesPath = model.ShowFolderBrowseDialog(false, null);
            }
        }

        private void Convert_Button_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is MainViewModel)
            {
                var model = DataContext as MainViewModel;

                // Validation shows its own message on failure. On success, conversion starts on a
                // background task and this handler returns at once.
                if (model.ValidData())
                {
                    model.ConvertData();
                }
            }
        }

        /// <summary>
        /// Starts a DispatcherTimer that ticks every 100 ms, and each tick shows the next frame.
        /// </summary>
        public void GifImage()
        {
            DelayOfEachFrame = 100;
            this.DataContext = this;
            _timer = new DispatcherTimer();

            mainImage.Stretch = System.Windows.Media.Stretch.None;
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Interval = TimeSpan.FromMilliseconds(DelayOfEachFrame);

            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                _timer.IsEnabled = false;
            }
            else
            {
                _timer.IsEnabled = true;
            }

            _timer.Start();
        }

        public int DelayOfEachFrame { get; set; }

        /// <summary>
        /// Decodes the GIF resource again on every tick, shows the frame at _frameIndex, and sizes
        /// the window to the first frame. The index wraps back to 0 after the last frame.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            var decoder = new GifBitmapDecoder(new Uri(@"pack://application:,,,/Resources/3D_view.gif"), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

            var source = decoder.Frames[_frameIndex];
            if (DelayOfEachFrame > 0)
            {
                this.Height = decoder.Frames[0].Height;
            }
            this.Width = decoder.Frames[0].Width;
            mainImage.Source = source;
            mainImage.Stretch = System.Windows.Media.Stretch.Fill;

            _frameIndex++;
            if (_frameIndex == decoder.Frames.Count)
            {
                _frameIndex = 0;
            }
        }

        public void Dispose()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Copies the input folder into the output folder again when the box is cleared.
        /// </summary>
        private void AnotherFolderCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!anotherFolderCheckBox.IsChecked.Value)
            {
                if (DataContext is MainViewModel)
                {
                    var model = DataContext as MainViewModel;

                    model.ExcelFilesPath = model.UtrfFilesPath;
                }
            }
        }
    }
}
