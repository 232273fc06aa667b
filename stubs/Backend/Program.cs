// Stand-in for the game's backend server, which can't be had here: a plain ASP.NET Core program
// with in-memory tables that answers the paths the TalreZa SDK calls, in the shape the SDK reads.
// Start: dotnet run --project stubs/Backend --urls http://127.0.0.1:5080
Backend.StandIn.Build(args).App.Run();
