// The start: does the phone's part of starting the app, on the device's console screen.
WindowsPhone.Device.Run(() => new Sweetheart.App(), "/MainPage.xaml", System.Console.In, System.Console.Out);
