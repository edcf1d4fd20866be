/*
 * Pool keyed by prototype id that registers a prototype only when its id is not yet present, so
 * repeated pushes of the same prototype do nothing.
 */
using FH.Core.Architecture.Pool;

public class GeneralPool : MultiPrototypesPool<GeneralPoolMember>
{
    public void TryPushPrototype(GeneralPoolMember prototype)
    {
        if (!ContainsPrototype(prototype.PrototypeId))
        {
            PushPrototype(prototype);
        }
    }
}
