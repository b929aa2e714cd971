namespace Game.Tests { }
