/*
 * Stand-in for the remote activity streams REST service. Start it with
 *   dotnet run --project stubs/ActivityStreamsService -- --urls http://127.0.0.1:5080
 */
ActivityStreamsService.ActivityStreamsServer.Build(args).Run();
