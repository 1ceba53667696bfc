/*
 * Base for adapters that keep one platform storable object and turn it, through GetMergedObjects,
 * into a harness merged collection U whose members are of type T.
 */
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    public abstract class P8ApiMergedObject<T, U> where T : P8ObjectBase where U : MergedP8Object<T>
    {
        protected readonly Quadato.EplApi.DataModel.StorableObject _p8StorableObject;

        public abstract U GetMergedObjects();

        protected P8ApiMergedObject(Quadato.EplApi.DataModel.StorableObject p8StorableObject)
        {
            _p8StorableObject = p8StorableObject;
        }
    }
}
