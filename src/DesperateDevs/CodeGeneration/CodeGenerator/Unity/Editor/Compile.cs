/*
 * Declares an empty class with no members, fields or behavior.
 */
using UnityEngine;
using Entitas;

namespace DesperateDevs.CodeGeneration.CodeGenerator.Unity.Editor {
    class Compile {
    }
}
