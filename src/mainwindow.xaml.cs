/*
 * Drives a WPF window that loads an XML tuning config, shows it in a plot and a data view, and
 * writes it out as a hex file at a flash address chosen by tuning name. The tuning combo box sets
 * TuningName and StartAddress. Loading a file stores its path and keeps the parsed config in
 * LastConfig, which reload, resize and hex saving all reuse. Saving a hex file needs both a parsed
 * config and a chosen tuning; saving a demo XML needs only the tuning.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;


namespace SyroLia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Path of the last file picked in the load dialog; it stays null until the first load,
        /// which keeps reload from running, and it is passed along when the hex file is written.
        /// </summary>
        String SaveFilename;
        /// <summary>
        /// Static, so it is shared by every window instance. It is null until a load parses
        /// successfully and is set back to null when a load or reload fails, which then also blocks
        /// hex saving and resize redraws.
        /// </summary>
        public static EvtenoXmlConfig LastConfig;
        /// <summary>
        /// An empty string means no tuning is chosen; both save handlers check for it.
        /// </summary>
        public String TuningName = "";
        public long StartAddress = 0;

        public MainWindow()
        {
            InitializeComponent();
            MainFrame.Title = "EVTENO Config - 0.4.0";
        }

        /// <summary>
        /// Slots are 0x10000 bytes apart, from 0x000A0000 for Production Test up to 0x00190000 for
        /// SPARE6; for example, S3H is the fourth slot at 0x000D0000. A name not in the list still
        /// replaces TuningName but leaves StartAddress at its previous value.
        /// </summary>
        private void cb_Address_SelectionChanged(Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            TuningName = ((ComboBoxItem)comboBox.SelectedItem).Content.ToString();
            switch (TuningName) {
                case "Production Test": StartAddress = 0x000A0000; break;
                case "S1": StartAddress = 0x000B0000; break;
                case "S2V": StartAddress = 0x000C0000; break;
                case "S3H": StartAddress = 0x000D0000; break;
                case "S3V": StartAddress = 0x000E0000; break;
                case "S4H": StartAddress = 0x000F0000; break;
                case "S4V": StartAddress = 0x00100000; break;
                case "S5H": StartAddress = 0x00110000; break;
                case "S5V": StartAddress = 0x00120000; break;
                case "S6": StartAddress = 0x00130000; break;
                case "SPARE1": StartAddress = 0x00140000; break;
                case "SPARE2": StartAddress = 0x00150000; break;
                case "SPARE3": StartAddress = 0x00160000; break;
                case "SPARE4": StartAddress = 0x00170000; break;
                case "SPARE5": StartAddress = 0x00180000; break;
                case "SPARE6": StartAddress = 0x00190000; break;
                default: break;
            }
        }

        private void SaveDemoButton_Click(Object sender, RoutedEventArgs e)
        {
            if (TuningName != "")
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = ".xml"; // Default file extension
                dlg.Filter = "Config XML (*.xml)|*.xml"; // Filter files by extension
                                                         // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process save file dialog box results
                if (result == true)
                {
                    // Save document
                    String filename = dlg.FileName;
                    System.Console.WriteLine("File=" + filename);

                    // This handler has no try/catch, so an exception raised while writing the demo
                    // file is not caught here.
                    EvtenoXmlInteraction.SaveDemoFile(filename, TuningName);
                }
            }
        }

        private void LoadFile_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Create OpenFileDialog
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                // Set default file extension
                dlg.DefaultExt = ".xml";

                // Display OpenFileDialog by calling ShowDialog method
                Nullable<bool> result = dlg.ShowDialog();


                // Get the selected file name and display in a TextBlock
                if (result == true)
                {
                    // Open document
                    String filename = dlg.FileName;
                    System.Console.WriteLine("File=" + filename);

                    // The path is kept before parsing, so Reload can retry the same file after it
                    // has been corrected, even if this parse fails.
                    SaveFilename = filename;
                    LastLoadedFileName.Text = "Last File: " + SaveFilename;


                    String ErrorDetails = String.Empty;
                    // A null result marks failure. If ErrorDetails was filled, the parser's
                    // messages are shown; otherwise a generic hint about EQ type names and '.'
                    // decimals appears.
                    LastConfig = EvtenoXmlInteraction.ReadXmlConfig(filename, ref ErrorDetails);

                    if (LastConfig == null) {
                        if (ErrorDetails != String.Empty)
                        {
                            MessageBox.Show("Parsing Errors:\r\n" + ErrorDetails);
                        } else 
                        {
                            MessageBox.Show("Error Parsing XML File" + "\r\n" +
                                        "Check EQ Types: PEAK, HIGHSHELF, LOWSHELF, HIGHPASS, LOWPASS, ALLPASS, NOTCH" + "\r\n" +
                                        "Check Float Notation with '.' : 2.3");
                        }

                        return;
                    }

                    // If no entry's text equals the loaded tuning name, the previous selection,
                    // TuningName and StartAddress stay unchanged.
                    foreach ( ComboBoxItem  itm in comboBox.Items)
                    {
                        if ( (itm.Content as String) == LastConfig.TuningName)
                        {
                            comboBox.SelectedItem = itm;
                            break;
                        }
                    }

                    RepresentData.FillWithData(ref LastConfig, ref EQPlot, ref DataView);
                }
            }
            catch
            {
                System.Console.WriteLine("Cannot open Config File");
            }
        }
        private void ReLoadFile_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs only after a load, since SaveFilename is set nowhere else; the file is
                // parsed again from disk, so edits made since the last load appear.
                if (SaveFilename != null && TuningName != null)
                {
                    String ErrorDetails = String.Empty;
                    LastConfig = EvtenoXmlInteraction.ReadXmlConfig(SaveFilename, ref ErrorDetails);

                    if (LastConfig == null) {
                        if (ErrorDetails != String.Empty)
                        {
                            MessageBox.Show("Parsing Errors:\r\n" + ErrorDetails);
                        } else 
                        {
                            MessageBox.Show("Error Parsing XML File" + "\r\n" +
                                        "Check EQ Types: PEAK, HIGHSHELF, LOWSHELF, HIGHPASS, LOWPASS, ALLPASS, NOTCH" + "\r\n" +
                                        "Check Float Notation with '.' : 2.3");
                        }

                        return;
                    }

                    RepresentData.FillWithData(ref LastConfig, ref EQPlot, ref DataView);
                }
            }
            catch
            {
                System.Console.WriteLine("Cannot Reload Config File");
            }
        }
        /// <summary>
        /// The plot is first sized to the background's actual height and width, then any loaded
        /// config is redrawn at the new scale.
        /// </summary>
        private void Grid_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            EQPlot.CalcEQWithHeigthWidth(EQPlot.EQBack.ActualHeight, EQPlot.EQBack.ActualWidth);

            if ( LastConfig != null)
            {
                        RepresentData.FillWithData(ref LastConfig, ref EQPlot, ref DataView);
            }

        }

        private void SaveHexFileButton_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a parsed config and a chosen tuning, the click does nothing.
                if (LastConfig != null && TuningName != "")
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.DefaultExt = ".hex"; // Default file extension
                    dlg.Filter = "EVTENO Config (*.hex)|*.hex"; // Filter files by extension
                                                              // Show save file dialog box
                    Nullable<bool> result = dlg.ShowDialog();
                    // Process save file dialog box results
                    if (result == true)
                    {
                        // Save document
                        String filename = dlg.FileName;
                        System.Console.WriteLine("File=" + filename);

                        // A false return is reported in a message box, while exceptions only reach
                        // the console through the catch below.
                        if (EvtenoFlashConfigInteraction.SaveEvtenoFlashConfig(filename, ref LastConfig, SaveFilename, StartAddress) == false)
                        {
                            MessageBox.Show("Error Saving HEX File");
                        }
                    }
                }
            }
            catch
            {
                System.Console.WriteLine("Error Saving HexFile");
            }
        }

        private void EQPlot_Loaded(Object sender, RoutedEventArgs e)
        {

        }
    }
}
