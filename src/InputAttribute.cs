/*
 * Tags component classes for the Entitas code generator as belonging to the context named "Input".
 */
using Entitas.CodeGeneration.Attributes;

public sealed class InputAttribute : ContextAttribute {

    public InputAttribute() : base("Input") {
    }
}
