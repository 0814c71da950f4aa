// Stand-in for the app's web API: dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080
Api.ApiServer.Create(args).Run();
