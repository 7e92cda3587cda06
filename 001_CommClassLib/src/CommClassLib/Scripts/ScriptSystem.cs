/*
 * Adapts a delegate into a Script: Process runs Method with this instance and the result object
 * and stores its return as Success. The delegate can report progress either directly or as a
 * ratio.
 */
using System;

namespace CommClassLib.Scripts
{
	public class ScriptMethod : Script
	{
        public void ProgressReport(float cur)
        {
            Progress = cur;
        }
        /// <summary>
        /// Scales the ratio to _MaxProgress; 5 of 20 with 100 gives 25.
        /// </summary>
        public void ProgressReport(float cur, float max)
        {
            Progress = (float)((float)cur / (float)max) * _MaxProgress;
        }

        public delegate bool WorkDelegate(ScriptMethod script, ScriptResultArgs result);

        public WorkDelegate Method { get; set; }

        public ScriptMethod()
        {
	        Construct();
        }

        public ScriptMethod(WorkDelegate method, object[] args)
            : this()
        {
            Method = method;
            Arguments = args;
        }

        protected override void Process(ScriptResultArgs result)
        {
            result.Success = Method(this, result);
        }
    }	
}
