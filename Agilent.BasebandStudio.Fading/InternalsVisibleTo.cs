using System.Runtime.CompilerServices;

// The tests (tests/) call the hardware orchestration steps behind the licence check directly.
[assembly: InternalsVisibleTo("Agilent.BasebandStudio.Tests")]
