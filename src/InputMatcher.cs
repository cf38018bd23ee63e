/*
 * Shorthands that build Entitas matchers over InputEntity, either from component indices or by
 * combining existing matchers. Each one forwards its arguments unchanged to Matcher<InputEntity>.
 */
using Entitas;

public sealed class InputMatcher {


    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AllOf(indices);
    }

    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AllOf(matchers);
    }

   /// <summary>
   /// AnyOf matches entities holding at least one listed component, whereas AllOf needs every one.
   /// </summary>
   public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AnyOf(indices);
     }

    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AnyOf(matchers);
    }
}
