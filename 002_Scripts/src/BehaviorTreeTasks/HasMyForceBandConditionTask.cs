/*
 * Condition that is true when the band name preference manager singleton reports that a name is
 * stored.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class HasMyForceBandConditionTask : ConditionTask
    {
        private IForceBandNamePrefManager _namePrefManager;

        /// <summary>
        /// Resolves the singleton on the first check and caches it for every later check.
        /// </summary>
        private IForceBandNamePrefManager NamePrefManager
        {
            get
            {
                if (_namePrefManager == null)
                {
                    _namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
                }
                return _namePrefManager;
            }
        }

        protected override bool OnCheck()
        {
            return NamePrefManager.HasName;
        }
    }
}
