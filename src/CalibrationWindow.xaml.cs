/*
 * Full-screen calibration window where the user drags two marker grids across a canvas so that
 * they match the physical width of the camera. The camera type passed to the constructor sets the
 * physical width in metres and the display name. The mouse handlers capture the mouse on the
 * canvas, start a drag once the pointer passes the system drag threshold, and move only the X
 * offset of the grabbed grid. Return stores a CalibrationResult from the marker gap, window size
 * and DPI, then closes. Escape closes without setting Result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using BelriVex.Properties;

namespace BelriVex
{
    public partial class CalibrationWindow : Window, INotifyPropertyChanged
    {
        private bool _isDown;
        private bool _isDragging;
        private UIElement _uiElement;
        private Grid parentGrid;
        private Point _startPoint;

        private double _auroraLeft;
        private double _auroraRight;

        /// <summary>
        /// Stays null unless the window was closed with Return.
        /// </summary>
        private CalibrationResult? _result;
        public CalibrationResult? Result { get { return _result; } }

        private double _physicalCameraWidth;
        private string _cameraName;
        
        public CalibrationWindow(CameraType cameraType)
        {
            this.InitializeComponent();
            
            // Binds the XAML to this window's own properties: the marker offsets and the camera
            // name.
            this.DataContext = this;

            // Must run before the guide text is formatted, because the format uses CameraName; an
            // unsupported camera type throws from the constructor.
            SetCameraType(cameraType);
            guideText.Text = string.Format(Properties.Resources.CalibrationGuide, CameraName);
        }
        
        public double AuroraLeft
        {
            get => _auroraLeft;
            set
            {
                if (_auroraLeft != value)
                {
                    _auroraLeft = value;
                    NotifyPropertyChanged(nameof(AuroraLeft));
                }
            }
        }

        public double AuroraRight
        {
            get => _auroraRight;
            set
            {
                if (_auroraRight != value)
                {
                    _auroraRight = value;
                    NotifyPropertyChanged(nameof(AuroraRight));
                }
            }
        }

        public string CameraName
        {
            get => _cameraName;
            set
            {
                if(_cameraName != value)
                {
                    _cameraName = value;
                    NotifyPropertyChanged(nameof(CameraName));
                }
            }
        }

        /// <summary>
        /// Centres each marker grid 100 units beyond each edge of the guide text, taken as centred
        /// in the window. Example: Width 1920, text 400 wide and grids 80 wide give AuroraLeft =
        /// 960 - 200 - 40 - 100 = 620 and AuroraRight = 960 + 200 - 40 + 100 = 1220.
        /// </summary>
        public void ShowGuideObjects()
        {
            double textWidth = guideText.ActualWidth / 2;
            double canvasCenter = this.Width / 2;
            int separationOffset = 100;

            AuroraLeft = canvasCenter - textWidth - leftGrid.ActualWidth / 2 - separationOffset;
            AuroraRight = canvasCenter + textWidth - rightGrid.ActualWidth / 2 + separationOffset;
        }

        private void SetCameraType(CameraType cameraType)
        {
            switch(cameraType)
            {
                case CameraType.AURORA:
                    _physicalCameraWidth = 0.146d; //14.6cm
                    CameraName = "Aurora";
                    break;
                case CameraType.AIX:
                    _physicalCameraWidth = 0.269d; //26.9cm
                    CameraName = "AI-X";
                    break;
                default:
                    throw new InvalidOperationException("Eye tracker type not supported");
            }
        }
        
        private void MainCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on an empty part of the canvas is ignored; only a press on a child element
            // starts tracking.
            if(e.Source != MainCanvas)
            {
                _isDown = true;
                _uiElement = e.Source as UIElement;
                parentGrid = (Grid)VisualTreeHelper.GetParent(_uiElement);

                // Offset of the grab point inside the grid, which DragMoved subtracts so the grid
                // does not jump to put its left edge under the pointer.
                _startPoint = e.GetPosition(parentGrid);

                // Capturing on the canvas keeps move and release events coming while the pointer
                // is outside the marker.
                MainCanvas.CaptureMouse();
                e.Handled = true;
            }
        }

        private void MainCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if(_isDown)
            {
                // A press becomes a drag only after the pointer passes the system minimum drag
                // distance on either axis, so a plain click leaves the marker in place.
                if (!_isDragging &&
                    ((Math.Abs(e.GetPosition(parentGrid).X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(e.GetPosition(parentGrid).Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)))
                    DragStarted();
            
                if (_isDragging)
                    DragMoved();
            }
        }

        private void MainCanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDown)
            {
                DragFinished(false);
                e.Handled = true;
            }
        }

        private void DragStarted()
        {
            _isDragging = true;
        }

        private void DragMoved()
        {
            Point point = Mouse.GetPosition(MainCanvas);
            
            // New left edge of the grid. A move is ignored unless the edge stays strictly between
            // 0 and the window width minus the grid width, so the marker stops at its last valid
            // spot.
            double markerLeft = point.X - _startPoint.X;
            if(markerLeft > 0 && markerLeft < (this.ActualWidth - parentGrid.ActualWidth))
            {
                // Decides which offset to update from the XAML name of the grabbed grid; any grid
                // not named leftGrid moves the right marker.
                if(parentGrid.Name == "leftGrid")
                {
                    this.AuroraLeft = markerLeft;
                }
                else
                {
                    this.AuroraRight = markerLeft;
                }
            }
        }

        private void DragFinished(bool cancelled)
        {
            // Releases the capture taken in the mouse-down handler and clears both flags so the
            // next press starts fresh.
            Mouse.Capture(null);

            _isDragging = false;
            _isDown = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    DpiScale dpiScale = VisualTreeHelper.GetDpi(this);
                    // Uses the absolute gap between the markers, so their order does not matter:
                    // offsets 620 and 1220 give 600.
                    _result = new CalibrationResult(_cameraName, _physicalCameraWidth, this.ActualWidth, this.ActualHeight, Math.Abs(this.AuroraRight - this.AuroraLeft), dpiScale);

                    this.Close();
                    break;
                case Key.Escape:
                    this.Close();
                    break;
                default:
                    break;
            }
        }
    }
}
