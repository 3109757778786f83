/*
 * Base for conditions that announce when they become met. A subclass calls Evaluate, which raises
 * Met with the stored ResolutionCode if the preconditions pass and then marks the condition as
 * met.
 */
namespace ConditionsV2
{
    public abstract class AbstractActiveCondition : AbstractCondition, IActiveCondition
    {
        private bool _isMet = false;

        protected AbstractActiveCondition(int resolutionCode)
        {
            ResolutionCode = resolutionCode;
        }

        protected abstract override void CleanupConditions();

        public event System.EventHandler<ConditionMetEventArgs> Met;

        public int ResolutionCode { get; set; }

        public override bool IsMet {get { return _isMet; }}

        protected void Evaluate()
        {
            if (PreconditionsAreMet)
            {
                if (Met != null)
                {
                    Met(this, new ConditionMetEventArgs() { ResolutionCode = ResolutionCode });
                }
            }
            // IsMet turns true here whether or not Met was raised.
            _isMet = true;
        }
    }
}
