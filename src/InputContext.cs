/*
 * Builds the Input context with zero component slots and creation indices starting at 0. Names and
 * types come from InputComponentsLookup, each entity gets a SafeAERC reference counter, and
 * InputEntity is the entity class.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class InputContext : Entitas.Context<InputEntity> {

  public InputContext()
      : base(InputComponentsLookup.TotalComponents,
             0,
             new Entitas.ContextInfo("Input",
                                        InputComponentsLookup.componentNames,
                                        InputComponentsLookup.componentTypes),
             e => new Entitas.SafeAERC(e),
             () => new InputEntity()) {
  }
}
