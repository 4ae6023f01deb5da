/*
 * Wraps a list of AutoStepConfig entries in one object; it can be created empty and filled later,
 * or built around an existing list, which is stored as the same reference.
 */
using System.Collections.Generic;
using ALVENEX.UI.Base.Application.StepTest;

namespace ALVENEX.Apps.StepTest
{
    public class SetpointsJson
    {
        private List<AutoStepConfig> _stepConfigs = new List<AutoStepConfig>();

        public SetpointsJson() { }

        public SetpointsJson(List<AutoStepConfig> stepConfigs) { StepConfigs = stepConfigs; }

        public List<AutoStepConfig> StepConfigs
        {
            get { return _stepConfigs; }
            set { _stepConfigs = value; }
        }
    }
}
