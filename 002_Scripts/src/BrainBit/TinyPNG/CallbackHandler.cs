/*
 * Two callback shapes: one takes no arguments, and the other receives the TinyPngThread involved.
 */
using BrainBit.TinyPNG;

namespace BrainBit.TinyPNG
{
    public delegate void TinyPNGCallback();

    public delegate void TinyPNGThreadCallback(TinyPngThread thread);
}
