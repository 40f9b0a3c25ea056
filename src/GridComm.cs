using System;
using System.Core.Commons;

namespace System.Windows.GridCtrl
{
    class GridComm
    {
        /// <summary>
        /// Band limits in MHz. The three-argument HandleFrequency overwrites them, so they persist
        /// for every later call to the one-argument overload.
        /// </summary>
        public static float FREQ_MAX = 470;
        public static float FREQ_MIN = 400;

        //频点5K，6.25K 清单
        //freq*10e5
        private const int FREQ_TIME1 = 5000;
        private const int FREQ_TIME2 = 6250;

        internal static double HandleFrequency(float freqMin,float freqMax, double freq)
        {
            GridComm.FREQ_MIN = freqMin;
            GridComm.FREQ_MAX = freqMax;
            return HandleFrequency(freq);
        }

        internal static double HandleFrequency(double freq)
        {
            freq *= 1000000;
            double freqMax = GridComm.FREQ_MAX * 1000000;
            double freqMin = GridComm.FREQ_MIN * 1000000;
            // Fallback result, the lower limit plus one 5 kHz step, returned if the try block
            // throws.
            double freqRet = (freqMin / FREQ_TIME1) * FREQ_TIME1 + FREQ_TIME1;
            try
            {
                if (freq < freqMin)
                {
                    // Below the band, the value becomes the first 5 kHz step above the lower
                    // limit, so 400 MHz gives 400.005 MHz.
                    freq = ((1 + (int)(freqMin / FREQ_TIME1)) * FREQ_TIME1);
                }
                else if (freq >= freqMax)
                {
                    // At or above the upper limit, the value is floored to the 6.25 kHz grid, so
                    // 470 MHz stays 470 MHz.
                    freq = ((int)(freqMax / FREQ_TIME2)) * FREQ_TIME2;
                }
                double freqTime1 = freq % FREQ_TIME1;
                double freqTime2 = freq % FREQ_TIME2;
                if (0 == freqTime1 || 0 == freqTime2)
                {
                    freqRet = freq;
                }
                // The grid whose nearest step lies closer wins.
                else if (Math.Min(freqTime1, FREQ_TIME1 - freqTime1) <= Math.Min(freqTime2, FREQ_TIME2 - freqTime2))
                {
                    // Equal distances pick this 5 kHz branch, which rounds halves up. For 433.004
                    // MHz both remainders are 4000, giving distances of 1000 against 2250, so the
                    // result is 433.005 MHz.
                    if (freqTime1 < 2500)
                    {

                        freqRet = ((int)(freq / FREQ_TIME1)) * FREQ_TIME1;
                    }
                    else
                    {
                        freqRet = (1 + (int)(freq / FREQ_TIME1)) * FREQ_TIME1;
                    }
                }
                else
                {
                    if (freqTime2 < 3125)
                    {
                        freqRet = ((int)(freq / FREQ_TIME2)) * FREQ_TIME2;
                    }
                    else
                    {
                        freqRet = (1 + (int)(freq / FREQ_TIME2)) * FREQ_TIME2;
                    }
                }
            }
            catch (Exception ee)
            {
                Log.Warn("HandleFrequency.EX:",ee);
            }
            return freqRet / 1000000d;
        }
    }
}
