/*
 * Wraps a non-null fading simulation project and forwards one generic action call, with its
 * arguments unchanged, to that project's hardware orchestrator, returning whatever it returns.
 */
using System;

namespace Agilent.BasebandStudio.Fading.Diagnostics
{
    public class FadingSimulationDiagnostics
    {
        private FadingSimulationProject project;
        public FadingSimulationDiagnostics(FadingSimulationProject project)
        {
            // Rejecting null here means the forwarding call never has to check the project.
            if (project == null) { throw new ArgumentNullException("project");}
            this.project = project;
        }

        public object[] N5101ASecretSauce(int action, params object[] args)
        {
            return project.HardwareOrchestrator.N5101ASecretSauce(action, args);
        }
    }
}
