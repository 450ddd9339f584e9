/*
 * Binds C# calls to functions exported by ps4000.dll and declares the enums and structs those
 * calls pass. Enum members keep their implicit values from 0 in declaration order, and the structs
 * are laid out field by field with no padding, so the integers and bytes reach the driver in the
 * order it reads them. A caller opens a unit for a handle, passes that handle to every other call,
 * sets channels, triggers and buffers, runs a block with a callback, then reads values and stops
 * or closes the unit. Each call returns the driver's status as a short.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace jPicoFishfinder1._0
{
    /// <summary>
    /// P/Invoke wrapper of the PicoScope 4000 driver, ps4000.dll.
    /// </summary>
    public static class Imports
    {
        /// <summary>
        /// Every DllImport below names this library, so the DLL is resolved from this one value.
        /// </summary>
        private const string _DRIVER_FILENAME = "ps4000.dll";

        /// <summary>
        /// Values run ChannelA = 0 through Aux = 5; inserting or reordering a member changes the
        /// integer that SetChannel and SetDataBuffer send.
        /// </summary>
        public enum Channel : int
        {
            ChannelA,
            ChannelB,
            ChannelC,
            ChannelD,
            External,
            Aux
        }

        /// <summary>
        /// Values count up from Range_10MV = 0, so Range_5V is 8 and Range_100V is 12; the driver
        /// reads the index, not the voltage in the name.
        /// </summary>
        public enum Range : int
        {
            Range_10MV,
            Range_20MV,
            Range_50MV,
            Range_100MV,
            Range_200MV,
            Range_500MV,
            Range_1V,
            Range_2V,
            Range_5V,
            Range_10V,
            Range_20V,
            Range_50V,
            Range_100V
        }

        /// <summary>
        /// Carries the same six values, 0 to 5, as Channel but names a trigger source.
        /// </summary>
        public enum TriggerChannel : int
        {
            ChannelA,
            ChannelB,
            ChannelC,
            ChannelD,
            External,
            Aux
        }

        public enum ThresholdMode : int
        {
            Level,
            Window
        }

        /// <summary>
        /// Above = 0 through RisingOrFalling = 4, one value per channel argument of
        /// SetTriggerChannelDirections.
        /// </summary>
        public enum ThresholdDirection : int
        {
            Above,
            Below,
            Rising,
            Falling,
            RisingOrFalling
        }

        /// <summary>
        /// DontCare = 0, True = 1, False = 2; a channel left at the default zero imposes no
        /// condition.
        /// </summary>
        public enum TriggerState : int
        {
            DontCare,
            True,
            False
        }

        /// <summary>
        /// None = 0, which is also what a default-initialized field holds.
        /// </summary>
        public enum PulseWidthType : int
        {
            None,
            LessThan,
            GreaterThan,
            InRange,
            OutOfRange
        }

        // The driver takes the downsampling ratio mode as an int16.
        public enum DownSamplingMode : short
        {
            None,
            Aggregate,
            Average
        }

        /// <summary>
        /// Sequential with Pack = 1 puts the four 2-byte thresholds first and the two 4-byte enums
        /// after them, 16 bytes per element with no padding between array entries.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TriggerChannelProperties
        {
            public short ThresholdUpper;
            public ushort ThresholdUpperHysteresis;
            public short ThresholdLower;
            public ushort ThresholdLowerHysteresis;
            public Channel Channel;
            public ThresholdMode ThresholdMode;

            public TriggerChannelProperties(short thresholdUpper, ushort thresholdUpperHysteresis,
                short thresholdLower, ushort thresholdLowerHysteresis, Channel channel, ThresholdMode thresholdMode)
            {
                ThresholdUpper = thresholdUpper;
                ThresholdUpperHysteresis = thresholdUpperHysteresis;
                ThresholdLower = thresholdLower;
                ThresholdLowerHysteresis = thresholdLowerHysteresis;
                Channel = channel;
                ThresholdMode = thresholdMode;
            }
        }

        /// <summary>
        /// Seven 4-byte enum fields, 28 bytes per element; each field is one source's state in a
        /// condition, and all of a condition's states must hold together.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TriggerConditions
        {
            public TriggerState ChannelA;
            public TriggerState ChannelB;
            public TriggerState ChannelC;
            public TriggerState ChannelD;
            public TriggerState External;
            public TriggerState Aux;
            /// <summary>
            /// State of the pulse width qualifier set through SetPulseWidthQualifier, taken as one
            /// more input of the condition.
            /// </summary>
            public TriggerState Pwq;

            public TriggerConditions(TriggerState channelA, TriggerState channelB, TriggerState channelC,
                TriggerState channelD, TriggerState external, TriggerState aux, TriggerState pwq)
            {
                ChannelA = channelA;
                ChannelB = channelB;
                ChannelC = channelC;
                ChannelD = channelD;
                External = external;
                Aux = aux;
                Pwq = pwq;
            }
        }

        /// <summary>
        /// The same layout as TriggerConditions without the Pwq field, 24 bytes per element.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PwqConditions
        {
            public TriggerState ChannelA;
            public TriggerState ChannelB;
            public TriggerState ChannelC;
            public TriggerState ChannelD;
            public TriggerState External;
            public TriggerState Aux;
        }

        /// <summary>
        /// The delegate given to RunBlock must stay referenced until the driver has called it,
        /// because the marshalled function pointer does not keep the delegate alive; pVoid comes
        /// back as the pointer passed to RunBlock.
        /// </summary>
        public delegate void ps4000BlockReady(short handle, short status, IntPtr pVoid);

        /// <summary>
        /// Writes the new unit's handle into handle; every other call here takes that value.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000OpenUnit")]
        public static extern short OpenUnit(out short handle);

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000CloseUnit")]
        public static extern short CloseUnit(short handle);

        /// <summary>
        /// infoString must have capacity for stringLength characters; requiredSize reports the
        /// length the driver needs, and info selects which item is read.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetUnitInfo")]
        public static extern short GetUnitInfo(short handle, StringBuilder infoString, short stringLength,
            out short requiredSize, int info);

        /// <summary>
        /// enabled and dc travel as shorts, so a bool such as ChannelSettings.enabled has to be
        /// turned into 0 or 1 first.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetChannel")]
        public static extern short SetChannel(short handle, Channel channel, short enabled, short dc, Range range);

        /// <summary>
        /// For a timebase index and sample count, returns the sample interval in nanoseconds and
        /// the largest sample count the memory segment can hold.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetTimebase")]
        public static extern short GetTimebase(short handle, uint timebase, int noSamples,
            out int timeIntervalNanoseconds, short oversample, out int maxSamples, ushort segmentIndex);

        /// <summary>
        /// nChannelProperties tells the driver how many entries of channelProperties to read;
        /// autoTriggerMilliseconds is how long to wait before triggering without a condition.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelProperties")]
        public static extern short SetTriggerChannelProperties(short handle, TriggerChannelProperties[] channelProperties,
            short nChannelProperties, short auxOutputEnable, int autoTriggerMilliseconds);

        /// <summary>
        /// nConditions counts the entries of conditions that the driver reads.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelConditions")]
        public static extern short SetTriggerChannelConditions(short handle, TriggerConditions[] conditions, short nConditions);

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelDirections")]
        public static extern short SetTriggerChannelDirections(short handle, ThresholdDirection channelA,
            ThresholdDirection channelB, ThresholdDirection channelC, ThresholdDirection channelD,
            ThresholdDirection ext, ThresholdDirection aux);

        /// <summary>
        /// delay is handed to the driver as an unsigned count.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerDelay")]
        public static extern short SetTriggerDelay(short handle, uint delay);

        /// <summary>
        /// lower and upper bound the pulse width; type picks how they are compared, and None
        /// switches the qualifier off.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetPulseWidthQualifier")]
        public static extern short SetPulseWidthQualifier(short handle, PwqConditions[] conditions, short nConditions,
            ThresholdDirection direction, uint lower, uint upper, PulseWidthType type);

        /// <summary>
        /// The driver goes on writing into buffer after this call returns, so the array has to be
        /// pinned, as PinnedArray does, until the data has been read.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetDataBuffer")]
        public static extern short SetDataBuffer(short handle, Channel channel, short[] buffer, int bufferLth);

        /// <summary>
        /// Starts a capture of pre- plus post-trigger samples and returns at once; lpReady is
        /// called when the block is complete, and timeIndisposedMs reports the time the unit spends
        /// capturing.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000RunBlock")]
        public static extern short RunBlock(short handle, int noOfPreTriggerSamples, int noOfPostTriggerSamples,
            uint timebase, short oversample, out int timeIndisposedMs, ushort segmentIndex,
            ps4000BlockReady lpReady, IntPtr pVoid);

        /// <summary>
        /// noOfSamples goes in as the count wanted and comes back as the count written into the
        /// buffers set with SetDataBuffer; overflow flags channels whose input went over range.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetValues")]
        public static extern short GetValues(short handle, uint startIndex, ref uint noOfSamples, uint downSampleRatio,
            DownSamplingMode downSampleRatioMode, ushort segmentIndex, out short overflow);

        /// <summary>
        /// Ends a running capture; a block started by RunBlock needs this before the unit is
        /// reconfigured or closed.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000Stop")]
        public static extern short Stop(short handle);
    }
}
