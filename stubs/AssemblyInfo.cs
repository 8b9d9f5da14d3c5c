// The host program does the engine's part, so it reaches the stand-ins' engine-side members.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]
