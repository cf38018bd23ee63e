// Stand-in for Entitas's code-generation attributes (the ECS library is not shipped here): own code
// written from what src/ uses. They only mark the components; the generated code is already in src/.
using System;

namespace Entitas.CodeGeneration.Attributes {

    public class ContextAttribute : Attribute {
        public readonly string contextName;
        public ContextAttribute(string contextName) { this.contextName = contextName; }
    }

    public class UniqueAttribute : Attribute { }

    public class DontGenerateAttribute : Attribute {
        public readonly bool generateIndex;
        public DontGenerateAttribute(bool generateIndex = true) { this.generateIndex = generateIndex; }
    }

    public enum EventTarget { Any, Self }

    public class EventAttribute : Attribute {
        public readonly EventTarget eventTarget;
        public EventAttribute(EventTarget eventTarget) { this.eventTarget = eventTarget; }
    }

    public class EntityIndexAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute { }
}
