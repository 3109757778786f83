/*
 * Declares Initialize, Activate and a float-returning GetSamplingValue.
 */
namespace Utilities
{
    public interface ISamplingValueEvaluator
    {
        void Activate();
        float GetSamplingValue();
        void Initialize();
    }
}
