/*
 * Groups systems as an Entitas Systems; the name argument is ignored.
 */
using Entitas;

public class Feature : Systems {
    public Feature(string name) {}

    public Feature() {}
}
