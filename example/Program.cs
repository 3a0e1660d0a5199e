// The start: builds the scene as Unity would load it and runs frames until nothing is pending.
Scene.Run();
