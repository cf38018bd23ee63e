// Stand-in for Entitas's code-generation attributes (the ECS library is not shipped here): own code
// written from what src/ uses. They only mark the components; the generated code is already in src/.
using System;

namespace Entitas.CodeGeneration.Attributes {

    public class ContextAttribute : Attribute {
        public ContextAttribute(string contextName) { }
    }

    public class UniqueAttribute : Attribute { }

    public class DontGenerateAttribute : Attribute {
        public DontGenerateAttribute(bool generateIndex) { }
    }

    public enum EventTarget { Any, Self }

    public class EventAttribute : Attribute {
        public EventAttribute(EventTarget eventTarget) { }
    }

    public class EntityIndexAttribute : Attribute { }

    public class PostConstructorAttribute : Attribute { }
}
