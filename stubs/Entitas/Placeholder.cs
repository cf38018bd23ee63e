namespace Entitas { }
