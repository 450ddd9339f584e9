/*
 * Runs an echo-sounder logger on top of an oscilloscope driver reached through Imports. A
 * ten-second countdown in timer1, or the Start button, parses the AD-to-SV settings and starts
 * DataLoggin on a worker thread. timer2 restarts that worker every hour, so each hour gets its own
 * CSV file. The worker sets up the channels, the timebase and a level trigger on channel A, then
 * loops capturing 1024-sample blocks from channel B; each block becomes one CSV row of SV values,
 * and a colour-coded copy goes to drawEchograph on the UI thread. drawEchograph scrolls the
 * echogram one column per block and, every 800 columns when Send to Server is checked, hands a
 * snapshot to cvImgProc, which writes echo contours to a .ctr file and uploads it. The worker and
 * the UI share _logFlag, which ends the capture loop, and _saveFlag, which the worker sets once
 * its file is closed and which the stop paths wait on.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
using System.Net;
using System.Security.Cryptography;

namespace jPicoFishfinder1._0
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Samples per captured block. The same count sets the CSV row length and the number of
        /// colour codes drawn in each echogram column.
        /// </summary>
        public const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Every ChannelSettings slot from 0 to 3 is filled in DataLoggin, though SetDefaults
        /// applies only the first _channelCount of them.
        /// </summary>
        public const int MAX_CHANNELS = 4;
        public const int QUAD_SCOPE = 4;
        public const int DUAL_SCOPE = 2;

        /// <summary>
        /// Palette indexed by the codes 0 to 7 that DataLoggin stores in cBlockBuffer, running from
        /// Navy for the weakest samples to DarkRed for the strongest. cvImgProc treats the last
        /// five colours as echo pixels.
        /// </summary>
        private Color[] colorbar = { Color.Navy, Color.Blue, Color.Aqua, Color.LimeGreen, Color.Yellow, Color.Orange, Color.Red, Color.DarkRed }; 
        /// <summary>
        /// The worker thread running DataLoggin. It is replaced on every start, including the
        /// hourly restart in timer2_Tick.
        /// </summary>
        private Thread m_threadLoggin;
        /// <summary>
        /// Target of the .ctr upload in cvImgProc.
        /// </summary>
        private string m_sUrl = "http://upload-server.example/echo/upload.php";
        private Thread m_threadcvImg;
        /// <summary>
        /// m_pLeftTop and m_pRightBottom bound the region that cvImgProc scans. drawEchograph sets
        /// them to 0,0 and 800,600 just before each call.
        /// </summary>
        private Point m_pLeftTop;
        private Point m_pRightBottom;
        /// <summary>
        /// Snapshot of the echogram taken by drawEchograph for cvImgProc, which disposes it after
        /// use.
        /// </summary>
        private Bitmap m_cvBmp;
        /// <summary>
        /// Counts echogram columns drawn since the last contour pass.
        /// </summary>
        private int m_cvImgStart = 0;
        /// <summary>
        /// m_dSpeed, m_dSR, m_dAbsorb and m_dVar are set by initAD2SV before each worker starts and
        /// are read by Convert2SV for every sample.
        /// </summary>
        private double m_dSpeed;
        private double m_dSR;
        private double m_dAbsorb;
        private double m_dTau;
        private double m_dVar;

        /// <summary>
        /// Driver handle passed in by the caller of the constructor. GetDeviceInfo queries the unit
        /// only when this is not negative.
        /// </summary>
        readonly short _handle;
        /// <summary>
        /// Holds 1001 until SetTimebase runs, so the sampling-rate line written by GetDeviceInfo is
        /// worked out from 1001.
        /// </summary>
        private uint _timebase = 1001;
        /// <summary>
        /// Filled in by the driver's GetTimebase call in SetTimebase.
        /// </summary>
        private int _timeInterval;
        private bool _logFlag = false;
        /// <summary>
        /// Handshake flag: set by DataLoggin only after its file is closed, and cleared by
        /// whichever code starts the next worker. The stop paths spin until it is true.
        /// </summary>
        private bool _saveFlag = false;
        private short _oversample = 1;
        private bool _scaleVoltages = true;
        private bool _autoStop;
        
        private ChannelSettings[] _channelSettings;
        /// <summary>
        /// Millivolts at full scale for each range index, read by adc_to_mv and mv_to_adc.
        /// </summary>
        private ushort[] inputRanges = { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000 };
        /// <summary>
        /// Stays 0 when GetDeviceInfo does not recognise the variant, and then SetDefaults
        /// configures no channel.
        /// </summary>
        private int _channelCount;
        private Imports.Range _firstRange;
        private Imports.Range _lastRange;
        /// <summary>
        /// Written by BlockCallback on the driver's thread and polled by the capture loop in
        /// DataLoggin.
        /// </summary>
        private bool _ready = false;
        /// <summary>
        /// Kept in a field so that the delegate handed to the driver stays referenced, and is not
        /// garbage-collected, while a block capture is pending.
        /// </summary>
        private Imports.ps4000BlockReady _callbackDelegate;
        private short _trig = 0;
        private uint _trigAt = 0;
        private int _sampleCount = 0;
        private uint _startIndex = 0;
        /// <summary>
        /// Countdown in seconds before logging starts by itself. timer1 decrements it once a
        /// second.
        /// </summary>
        long second = 10;

        /// <summary>
        /// The order matters: GetDeviceInfo writes into textBox1, so it must run after
        /// InitializeComponent has created the controls.
        /// </summary>
        public Form1(short handle)
        {
            _handle = handle;
            InitializeComponent();
            GetDeviceInfo();
            pictureBox_echograph.BackColor = Color.DarkBlue;
        }
        /// <summary>
        /// Fills textBox1 with seven driver info strings plus a sampling-rate line, and sets the
        /// channel count and range limits from the variant number.
        /// </summary>
        private void GetDeviceInfo()
        {
            int variant = 0;
            string[] description = {       
                                       "Driver Version    ",
                                       "USB Version       ",
                                       "Hardware Version  ",
                                       "Variant Info      ",
                                       "Serial            ",
                                       "Cal Date          ",
                                       "Kernel Ver        "
                                   };


            StringBuilder line = new StringBuilder(80);
           

            if (_handle >= 0)
            {
                string line1 = "";
                short requiredSize;
                textBox1.Clear();

                // Info index i selects the string. Index 3 is the variant, and Convert.ToInt16
                // throws if that string is not a number.
                for (int i = 0; i < 7; i++)
                {
                    Imports.GetUnitInfo(_handle, line, 80, out requiredSize, i);
                    if (i == 3)
                    {
                        variant = Convert.ToInt16(line.ToString());
                    }
                    line1 = string.Format("{0}: {1}", description[i], line);

                    line1 += "\r\n";
                    
                    textBox1.AppendText(line1);
                }

                // With _timebase at 1001 this gives 1000000 / (50 * 1000) = 20, so the line reads
                // 20 ksps. The division is integer division.
                line1 = string.Format("Sampling Rate     : {0} ksps", 1000000 / ((50 * (_timebase - 1))));
                textBox1.AppendText(line1);
                // A variant with no case here, including 4225, leaves _channelCount and the range
                // fields at their defaults.
                switch (variant)
                {
                    case (4223):  // 4223
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_100V;
                        _channelCount = DUAL_SCOPE;
                        break;

                    case (4224):  // 4224
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_20V;
                        _channelCount = DUAL_SCOPE;
                        break;

                    case (4423):  // 4423
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_100V;
                        _channelCount = QUAD_SCOPE;
                        break;

                    case (4424):  // 4424
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_20V;
                        _channelCount = QUAD_SCOPE;
                        break;

                    case (4226):  // 4226
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_20V;
                        _channelCount = DUAL_SCOPE;
                        break;

                    case (4227):  // 4227
                        _firstRange = Imports.Range.Range_50MV;
                        _lastRange = Imports.Range.Range_20V;
                        _channelCount = DUAL_SCOPE;
                        break;

                    case (4262):  // 4262
                        _firstRange = Imports.Range.Range_10MV;
                        _lastRange = Imports.Range.Range_20V;
                        _channelCount = DUAL_SCOPE;
                        break;

                    case (4225):  // 4225 - 25 MS/s only, no command required 
                        break;
                }
            }


        }
        /// <summary>
        /// Invoked by the driver when a block is ready, possibly on another thread. It only raises
        /// the flag that DataLoggin polls.
        /// </summary>
        private void BlockCallback(short handle, short status, IntPtr pVoid)
        {
            _ready = true;
        }
        /// <summary>
        /// Applies the enabled, coupling and range settings of the first _channelCount entries of
        /// _channelSettings. DataLoggin must fill that array first.
        /// </summary>
        private void SetDefaults()
        {
            for (int i = 0; i < _channelCount; i++)
            {
                Imports.SetChannel(_handle, (Imports.Channel)i, (short)(_channelSettings[i].enabled ? 1 : 0), (short)(_channelSettings[i].DCcoupled ? 1 : 0), _channelSettings[i].range);
            }
        }
        /// <summary>
        /// Starts at the requested timebase and tries each following value until GetTimebase
        /// returns 0 for a 1024-sample block, then keeps that value in _timebase. It also resets
        /// oversampling to 1.
        /// </summary>
        private void SetTimebase(uint timebase)
        {
            _timebase = timebase;
            int timeIntervalNanoseconds;
            
            while (Imports.GetTimebase(_handle, _timebase, Form1.BUFFER_SIZE, out _timeInterval, 1, out timeIntervalNanoseconds, 0) != 0)
            {
                _timebase++;
            }
            _oversample = 1;
        }

        /// <summary>
        /// Applies the trigger in a fixed sequence: channel properties, conditions, directions,
        /// delay, then the pulse-width qualifier. The first non-zero driver status stops the
        /// sequence and is returned; 0 means every step succeeded.
        /// </summary>
        private short SetTrigger(Imports.TriggerChannelProperties[] channelProperties,
            short nChannelProperties,
            Imports.TriggerConditions[] triggerConditions,
            short nTriggerConditions,
            Imports.ThresholdDirection[] directions,
            Pwq pwq,
            uint delay,
            short auxOutputEnabled,
            int autoTriggerMs
            )
        {
            short status;

            if ((status = Imports.SetTriggerChannelProperties(_handle,
                channelProperties,
                nChannelProperties,
                auxOutputEnabled,
                autoTriggerMs)) != 0)
            {
                return status;
            }

            if ((status = Imports.SetTriggerChannelConditions(_handle, triggerConditions, nTriggerConditions)) != 0)
            {
                return status;
            }

            // A null directions array means Rising on all six trigger sources. A caller's array
            // must hold an entry for each TriggerChannel index read below.
            if (directions == null)
            {
                directions = new Imports.ThresholdDirection[]
                    {
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising
                    };
            }
            if ((status = Imports.SetTriggerChannelDirections(_handle,
                                                              directions[(int)Imports.TriggerChannel.ChannelA],
                                                              directions[(int)Imports.TriggerChannel.ChannelB],
                                                              directions[(int)Imports.TriggerChannel.ChannelC],
                                                              directions[(int)Imports.TriggerChannel.ChannelD],
                                                              directions[(int)Imports.TriggerChannel.External],
                                                              directions[(int)Imports.TriggerChannel.Aux])) != 0)
            {
                return status;
            }
            if ((status = Imports.SetTriggerDelay(_handle, delay)) != 0)
            {
                return status;
            }

            // A null pwq turns into a qualifier of type None with no conditions.
            if (pwq == null)
                pwq = new Pwq(null, 0, Imports.ThresholdDirection.Rising, 0, 0, Imports.PulseWidthType.None);

            status = Imports.SetPulseWidthQualifier(_handle, pwq.conditions, pwq.nConditions, pwq.direction, pwq.lower, pwq.upper, pwq.type);
            return status;
        }
        private int adc_to_mv(int raw, int range)
        {
            // range indexes inputRanges, so callers pass the channel's range enum cast to int, not a
            // channel number. Full scale 32764 counts equals the range in millivolts: raw 16382 on
            // the 5000 entry gives 2500 mV. Integer division truncates toward zero.
            return (raw * inputRanges[range]) / 32764;
        }
        /// <summary>
        /// Inverse of adc_to_mv, using the same full scale of 32764 counts. 1000 mV on the 5000 mV
        /// entry gives 32764000 / 5000 = 6552 counts, with the fraction truncated. The product is
        /// computed as int, so no short value of mv overflows it.
        /// </summary>
        private short mv_to_adc(short mv, short range)
        {
            return (short)((mv * 32764) / inputRanges[range]);
        }
        /// <summary>
        /// Sets up a level trigger on channel A at 1000 mV, converted with channel A's current
        /// range, with a hysteresis of 2560 counts. Channel A must be True and every other source
        /// is DontCare. The returned status is not checked.
        /// </summary>
        private void SetBlockTrigger()
        {
            short threshold = mv_to_adc(1000, (short)_channelSettings[(int)Imports.TriggerChannel.ChannelA].range);


            Imports.TriggerChannelProperties[] sourceDetails = new Imports.TriggerChannelProperties[] 
                { new Imports.TriggerChannelProperties( threshold,
                                                        256 * 10,
                                                        threshold,
                                                        256 * 10,
                                                        Imports.Channel.ChannelA,
                                                        Imports.ThresholdMode.Level)};

            Imports.TriggerConditions[] conditions = new Imports.TriggerConditions[]
                { new Imports.TriggerConditions(Imports.TriggerState.True,
                                                Imports.TriggerState.DontCare,
                                                Imports.TriggerState.DontCare,
                                                Imports.TriggerState.DontCare,
                                                Imports.TriggerState.DontCare, 
                                                Imports.TriggerState.DontCare,
                                                Imports.TriggerState.DontCare)};

            Imports.ThresholdDirection[] directions = new Imports.ThresholdDirection[]
                {
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising,
                        Imports.ThresholdDirection.Rising
                };

            SetDefaults();

            SetTrigger(sourceDetails,
                        (short)sourceDetails.Length,
                        conditions,
                        (short)conditions.Length,
                        directions,
                        null,
                        0,
                        0,
                        0);
        }

                

        /// <summary>
        /// Body of the worker thread. It configures the unit and opens a new CSV file, then
        /// captures blocks until _logFlag turns false. After that it stops the unit, closes the
        /// file, releases the pinned buffer and sets _saveFlag last, so that a waiter sees the file
        /// already closed.
        /// </summary>
        public void DataLoggin()
        {
            _channelSettings = new ChannelSettings[MAX_CHANNELS];
            uint sampleCount = BUFFER_SIZE;
            PinnedArray<short>[] minPinned = new PinnedArray<short>[1];

            int timeIndisposed;

            //init channels
            for (int ch = 0; ch < MAX_CHANNELS; ch++)
            {
                // Every channel gets DC coupling and the 5 V range. Convert2SV later reads channel
                // B's range from here.
                _channelSettings[ch].enabled = true;
                _channelSettings[ch].DCcoupled = true;
                _channelSettings[ch].range = Imports.Range.Range_5V;
            }
            
            SetDefaults();
            SetTimebase(1001);

            //setBlocktrigger
            SetBlockTrigger();

            // Setup an array for the samples to be captured in
            short[] minBuffers = new short[sampleCount];
            // and a pinned array to pass the data around
            minPinned[0] = new PinnedArray<short>(minBuffers);

            // Set a data capture buffer for channel B
            int ret = Imports.SetDataBuffer(_handle, Imports.Channel.ChannelB, minBuffers, (int)sampleCount);

            //记录数据
            if (!Directory.Exists(@"C:\FishloggerData"))
                Directory.CreateDirectory(@"C:\FishloggerData");
            // One file per run of this method, named to the second. Append is true, so a run
            // starting in the same second adds its rows to it.
            TextWriter w = new StreamWriter(@"C:\FishloggerData\" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv", true);
            // Colour codes for one block. The same array is reused for every block, which works
            // because Invoke returns only after drawEchograph has finished with it.
            short[] cBlockBuffer = new short[sampleCount];

            // Now to the main event, the while loop that takes readings from the unit into the computer.
            while (_logFlag)
            {
                _ready = false;
                _callbackDelegate = BlockCallback;

                // Start a block capture
                Imports.RunBlock(_handle,      // chandle
                                 0,            // noOfPreTriggerSamples
                                 (int)sampleCount,       // noOfPostTriggerSamples
                                 _timebase,    // timebase
                                 _oversample,  // oversample
                                 out timeIndisposed,          // *timeIndisposed
                                 0,            // segmentIndex
                                 _callbackDelegate, // lpready - using ps4000BlockReady()
                                 IntPtr.Zero); // *pParameter
                // Waits in steps of 100 ms for BlockCallback to raise _ready. No timeout applies,
                // so the thread stays here until the driver reports a block.
                while (!_ready)
                {
                    Thread.Sleep(100);
                }

                // GetValues copies the samples into the buffer registered for channel B. It takes
                // sampleCount by ref, and the loop below uses the count it returns.
                if (_ready)
                {
                    short cWraparound;

                    //
                    // Copy data from the block.
                    //
                    Imports.GetValues(_handle,
                                      0,
                                      ref sampleCount,
                                      1,
                                      Imports.DownSamplingMode.None,
                                      0,
                                      out cWraparound);

                    
                    //根据Convert2SV转化为SV值逐个写入.csv文件中,同时采样值判断颜色值数组存储drawEchograph函数的int16Data参数中
                    w.Write(DateTime.Now.ToString("yyyyMMdd_HH:mm:ss,"));
                    // Each row starts with a timestamp; its literal comma ends that field, and
                    // every value after it is followed by a comma. The colour codes are worked out
                    // from the raw ADC count, not the SV value: 145 is above 140 but not above
                    // 157, so it gets code 6, Red.
                    for (int i = 0; i < sampleCount; i++)
                    {
                        double dSV = Convert2SV(minPinned[0].Target[i], i);
                        w.Write("{0},", dSV);
                        if (minPinned[0].Target[i] > 157)
                            cBlockBuffer[i] = 7;
                        else if (minPinned[0].Target[i] > 140)
                            cBlockBuffer[i] = 6;
                        else if (minPinned[0].Target[i] > 130)
                            cBlockBuffer[i] = 4;
                        else if (minPinned[0].Target[i] > 90)
                            cBlockBuffer[i] = 3;
                        else if (minPinned[0].Target[i] > 50)
                            cBlockBuffer[i] = 2;
                        else if (minPinned[0].Target[i] > 20)
                            cBlockBuffer[i] = 1;
                        else cBlockBuffer[i] = 0;
                    }
                    w.WriteLine();
                    // Runs drawEchograph on the UI thread and blocks the worker until it returns.
                    Invoke(new Action<short[]>(drawEchograph), cBlockBuffer);
                    
                    
                }
            }
            
            // Both the normal end of the loop and an outside stop arrive here. The flag is cleared
            // again before the unit is stopped and the file is closed.
            _logFlag = false;
            Imports.Stop(_handle);
            w.Close();

            foreach (PinnedArray<short> p in minPinned)
            {
                if (p != null)
                    p.Dispose();
            }
            _saveFlag = true;
        }
        
        /// <summary>
        /// Starts logging at once: it stops the countdown, freezes the settings group, shows
        /// 00:00:00 and starts the worker and the hourly timer. initAD2SV throws on a settings
        /// field that is not a number, and then nothing after it runs.
        /// </summary>
        private void btnDataLoggin_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;//down10 seconds stop
            initAD2SV();
            gBox_AD2SV.Enabled = false;
            second = 0;
            label1.Text = new DateTime(second * TimeSpan.TicksPerSecond).ToLongTimeString();//限定最长为24小时
            _logFlag = true;
            btnDataLoggin.Enabled = false;
            btnStopLoggin.Enabled = true;
            // Cleared so that the next hourly wait blocks until this thread finishes.
            _saveFlag = false;
            m_threadLoggin = new Thread(new ThreadStart(DataLoggin));
            m_threadLoggin.Start();
            timer2.Enabled = true; //one hour start save file
            label3.Text = "Data is logging... ... ...";
        }

        /// <summary>
        /// The worker ends after its current block and then closes its file. Start stays disabled
        /// until then, so that a new worker cannot run beside the old one.
        /// </summary>
        private void btnStopLoggin_Click(object sender, EventArgs e)
        {
            timer2.Enabled = false;
            gBox_AD2SV.Enabled = true;
            // The flag and the button are changed while the worker is suspended, and the worker is
            // resumed afterwards.
            m_threadLoggin.Suspend();
            _logFlag = false;
            btnStopLoggin.Enabled = false;
            m_threadLoggin.Resume();
            label3.Text = "Data logging Over";
            // Pumps messages while waiting. The worker may be blocked in Invoke on drawEchograph,
            // which only the UI message loop can serve, so a plain wait here would never see
            // _saveFlag.
            while(!_saveFlag){Application.DoEvents();}
            btnDataLoggin.Enabled = true;
        }

        /// <summary>
        /// Counts down once a second from 10. At 0 it does what btnDataLoggin_Click does, apart
        /// from resetting the countdown and clearing _saveFlag.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            second--;
            label1.Text = new DateTime(second * TimeSpan.TicksPerSecond).ToLongTimeString();//限定最长为24小时
            if (second == 0)
            {
                timer1.Enabled = false;//down10 seconds stop
                initAD2SV();
                gBox_AD2SV.Enabled = false;
                _logFlag = true;
                btnDataLoggin.Enabled = false;
                btnStopLoggin.Enabled = true;
                m_threadLoggin = new Thread(new ThreadStart(DataLoggin));
                m_threadLoggin.Start();
                timer2.Enabled = true; //one hour start save file
                label3.Text = "Data is logging... ... ...";
            }
        }
        /// <summary>
        /// OK stops an active logging run, waiting for the file to close, and then lets the form
        /// close; Cancel keeps the form open. Stop being enabled is what marks a run as active.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult rslt = MessageBox.Show("Sure to Stop Logging before closing the Application", "Attention", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (rslt == DialogResult.OK)
            {
                if (btnStopLoggin.Enabled)
                    btnStopLoggin_Click(sender, e);
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Fires every hour while logging. It ends the current worker, waits until its file is
        /// closed, then starts a new worker, which opens a new file named by the current second.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            m_threadLoggin.Suspend();
            _logFlag = false;
            btnStopLoggin.Enabled = false;
            btnDataLoggin.Enabled = true;
            m_threadLoggin.Resume();
            label3.Text = "Data logging Over";
            while(!_saveFlag){Application.DoEvents();}

            // Cleared before the new worker starts, so that the next stop waits for that worker
            // and not for the old one.
            _saveFlag = false;
            _logFlag = true;
            btnDataLoggin.Enabled = false;
            btnStopLoggin.Enabled = true;
            m_threadLoggin = new Thread(new ThreadStart(DataLoggin));
            m_threadLoggin.Start();         
            label3.Text = "Data is logging... ... ...";
            
        }

        /// <summary>
        /// Runs on the UI thread, invoked by the logging thread, as does cvImgProc. Each call shifts the old image one pixel
        /// left and draws the new block as a column at the right edge.
        /// </summary>
        private void drawEchograph(short[] int16Data)
        {
            // Each sample takes 676 / 1024, about 0.66 pixels of height, so the whole block fits
            // in one column at x = 903.
            uint sampleCount = BUFFER_SIZE;
            Bitmap BMPpicHost = new Bitmap(pictureBox_echograph.Width, pictureBox_echograph.Height);
            Graphics g = Graphics.FromImage(BMPpicHost);
            float pixWidth = (float)pictureBox_echograph.Height / sampleCount;
            float xValue = pictureBox_echograph.Width - 1;
            if (pictureBox_echograph.Image == null)//picLocHost中还没被绘图
            {
                for (int i = 0; i < sampleCount; i++)
                    using (Pen pen = new Pen(colorbar[int16Data[i]]))
                        g.DrawLine(pen, xValue, i * pixWidth, xValue, (i + 1) * pixWidth);
            }
            else//已经有图像
            {
                // Redrawing the old image one pixel to the left leaves the rightmost column free
                // for the new block. The oldest column drops off the left edge.
                g.DrawImage(pictureBox_echograph.Image, -1, 0);
                for (int i = 0; i < sampleCount; i++)
                    using (Pen pen = new Pen(colorbar[int16Data[i]]))
                        g.DrawLine(pen, xValue, i * pixWidth, xValue, (i + 1) * pixWidth);
            }
            // The old bitmap is disposed only after the new one is assigned, so the PictureBox
            // never holds a disposed image.
            Image oldImage = pictureBox_echograph.Image;
            pictureBox_echograph.Image = BMPpicHost;
            oldImage?.Dispose();
            g.Dispose();

            // While Send to Server is unchecked the counter keeps growing, so the first column
            // drawn after it is checked triggers a contour pass.
            m_cvImgStart += 1;
            if (m_cvImgStart >= 800 && chkBox_Send2Server.Checked)
            {
                m_cvImgStart = 0;
                m_cvBmp = (Bitmap)BMPpicHost.Clone();
                m_pLeftTop.X = 0;
                m_pLeftTop.Y = 0;
                m_pRightBottom.X = 800;
                m_pRightBottom.Y = 600;
                cvImgProc();
            }
        }
        /// <summary>
        /// Volume backscatter in dB for sample i: 20·log10(V) + 20·log10(R) + 2·absorption·R −
        /// m_dVar. Voltages at or below 0 are floored to 0.006 V so that the logarithm stays
        /// finite. With 1500 m/s and 20000 sps, R is 1500 / 2 / 20000 × (i + 1), which is 0.0375 m
        /// for i = 0 and 38.4 m for i = 1023.
        /// </summary>
        private double Convert2SV(short sADValue,int i)
        {
            double dSV = 0;
            int MV;
            MV = adc_to_mv(sADValue, (short)_channelSettings[(int)Imports.TriggerChannel.ChannelB].range);
            double val1 = MV / 1000.0;
            if (val1 <= 0) val1 = 0.006;
            //double val1是MV/1000；m_dSpeed/2/SR*i 是这个值的距离（m）
            double R = m_dSpeed / 2 / m_dSR * (i+1);
            dSV = 20 * Math.Log10(val1) + 20 * Math.Log10(R) + 2 * m_dAbsorb * R - m_dVar;
            return dSV;
        }
        /// <summary>
        /// Reads the settings group into the fields used by Convert2SV. With the defaults the beam
        /// term is 0.03 × 2π × 200000 / 1500 ≈ 25.13, the gain is 4π / 25.13² ≈ 0.0199, and m_dVar
        /// ≈ 10·log10(0.5 × 1500 × 0.000053 × 0.0199) − 50 ≈ −81.0. double.Parse throws on any
        /// field that is not a number.
        /// </summary>
        private void initAD2SV()
        {
            m_dSpeed = double.Parse(txtSpeed.Text);
            m_dSR = double.Parse(txtSampRate.Text);
            m_dAbsorb = double.Parse(txtAbsorb.Text);
            m_dTau = double.Parse(txtPulseW.Text);
            double m_dBeamwidth = double.Parse(txtRadius.Text) * 2 * Math.PI * double.Parse(txtFrenq.Text) / m_dSpeed;
            double m_dGain = 4 * Math.PI / (m_dBeamwidth * m_dBeamwidth);//4pi/W^2
            double m_dK = double.Parse(txtK.Text);
            m_dVar = 10 * Math.Log10(0.5 * m_dSpeed * m_dTau * m_dGain) - m_dK;
        }
        /// <summary>
        /// Marks pixels whose colour exactly matches one of the five strongest palette colours,
        /// finds the outer contours of those regions and keeps the ones with an area above 30. It
        /// writes them to a .ctr file and uploads that file. It runs on the UI thread during
        /// drawEchograph.
        /// </summary>
        public void cvImgProc()
        {
            Rectangle m_Rect = new Rectangle(m_pLeftTop.X, m_pLeftTop.Y, m_pRightBottom.X - m_pLeftTop.X, m_pRightBottom.Y - m_pLeftTop.Y);
            //生成Emgu图片
            //图像转换成emgu image
            Image<Bgr, Byte> sourceImage = new Image<Bgr, Byte>(m_cvBmp);
            //create image to store grayscale version
            Image<Gray, Byte> grayImage = new Image<Gray, Byte>(sourceImage.Size);
            //获得定义矩形范围的图像
            Image<Bgr, Byte> myimage = sourceImage.GetSubRect(m_Rect);
            // GetSubRect gives a view that shares memory with grayImage, so marking pixels in
            // mygray fills grayImage, which FindContours scans below.
            Image<Gray, Byte> mygray = grayImage.GetSubRect(m_Rect);

            Image<Bgr, Byte> DispImg = new Image<Bgr, Byte>(pictureBox_echograph.Size);

            //每一个范围的图象的像素点颜色匹配生成布尔矩阵
            for (int j = 0; j < myimage.Height; j++)
                for (int i = 0; i < myimage.Width; i++)
                    if (myimage[j, i].Equals(new Bgr(Color.DarkRed)) ||
                        myimage[j, i].Equals(new Bgr(Color.Red)) ||
                        myimage[j, i].Equals(new Bgr(Color.Orange)) ||
                        myimage[j, i].Equals(new Bgr(Color.Yellow)) ||
                        myimage[j, i].Equals(new Bgr(Color.LimeGreen)))
                        mygray[j, i] = new Gray(255);//白（即对应rgb（255，255，255）色）
                    else
                        mygray[j, i] = new Gray(0);//黑
            Contour<Point> contours;
            List<Contour<Point>> poly = new List<Contour<Point>>();
            contours = grayImage.FindContours(CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE, RETR_TYPE.CV_RETR_EXTERNAL);
            //每个轮廓寻找
            for (; contours != null; contours = contours.HNext)
            {

                if (contours.Area > 30)//删去面积过小的轮廓
                {
                    poly.Add(contours);

                    DispImg.Draw(contours, new Bgr(Color.Red), 1);
                }
            }

            //存储该cvImg的轮廓信息
            if (!Directory.Exists(@"C:\Telesounder_Data"))
                Directory.CreateDirectory(@"C:\Telesounder_Data");
            // The file format is the contour count on the first line. For each contour there is a
            // line with its point count and its mean blue, green and red inside the filled
            // contour, followed by one X,Y line per point. Two passes within the same second write
            // to the same file name.
            string path = @"C:\Telesounder_Data\" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".ctr";
            StreamWriter ctr_stream = new StreamWriter(path);
            ctr_stream.WriteLine(poly.Count.ToString());
            for (int i = 0; i < poly.Count; i++)//每一个轮廓
            {
                Image<Gray, byte> maskPoly = new Image<Gray, byte>(sourceImage.Size);
                maskPoly.Draw(poly[i], new Gray(255), -1);
                ctr_stream.Write(poly[i].Total.ToString() + ",");
                ctr_stream.Write(sourceImage.GetAverage(maskPoly).Blue.ToString()+",");
                ctr_stream.Write(sourceImage.GetAverage(maskPoly).Green.ToString() + ",");
                ctr_stream.WriteLine(sourceImage.GetAverage(maskPoly).Red.ToString());
                for (int j = 0; j < poly[i].Total; j++)//每一个轮廓的每一个点
                {
                    ctr_stream.Write(poly[i][j].X.ToString() + ",");
                    ctr_stream.WriteLine(poly[i][j].Y.ToString());
                }
                maskPoly.Dispose();
            }
            ctr_stream.Close();
            ctr_stream.Dispose();

            m_cvBmp.Dispose();
            sourceImage.Dispose();
            grayImage.Dispose();
            DispImg.Dispose();

            // UploadFile is synchronous, so capture pauses until it returns. A failed upload is
            // skipped, and the .ctr file stays on disk either way.
            WebClient myWebClient = new WebClient();
            // UploadFile is synchronous. Capture pauses until it returns. A failed upload is
            // skipped; the .ctr file stays on disk either way.
            try
            {
                myWebClient.UploadFile(m_sUrl, path);
            }
            catch (WebException)
            {
            }
            
        }
        
    }
}
