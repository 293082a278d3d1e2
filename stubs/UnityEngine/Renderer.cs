// Stands in for the engine's UnityEngine.Renderer: nothing is drawn; it keeps what is set
// (enabled, sorting order, material). material gives this renderer's own copy, as the engine does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        private Material shared;
        private bool ownMaterial;

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                ownMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!ownMaterial && shared != null)
                {
                    shared = new Material(shared);
                    shared.name += " (Instance)";
                    ownMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownMaterial = true;
            }
        }
    }
}
