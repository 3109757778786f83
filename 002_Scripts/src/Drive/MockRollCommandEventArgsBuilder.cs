/*
 * Builds roll command arguments for the keyboard mock. It returns them for every positive speed,
 * but only for the first of consecutive zero-or-negative speeds, and null after that. For speeds
 * 1, 0, 0, 1 it returns args, args, null, args.
 */
using Connection;
using UnityEngine;

namespace Drive
{
    public class MockRollCommandEventArgsBuilder
    {
        /// <summary>
        /// Starts false, so the very first zero-speed call still produces a command.
        /// </summary>
        private bool _lastSpeedSentWasZero;

        public RollCommandEventArgs GetRollCommandEventArgs(float speed, float heading)
        {
            RollCommandEventArgs rollCommandEventArgs = null;
            var sendArgs = false;
            if (speed > 0)
            {
                sendArgs = true;
                _lastSpeedSentWasZero = false;
            }
            else if (!_lastSpeedSentWasZero)
            {
                sendArgs = true;
                _lastSpeedSentWasZero = true;
            }

            if (sendArgs)
            {
                rollCommandEventArgs = new RollCommandEventArgs()
                {
                    Speed = speed,
                    Heading = heading
                };

            }

            return rollCommandEventArgs;

        }


    }
}
