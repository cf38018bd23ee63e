// Stand-in for Entitas's Unity link (the ECS library is not shipped here): own code written from
// what src/ calls. A GameObject's EntityLink holds (and retains) the entity its view shows.
using UnityEngine;

namespace Entitas.Unity {

    public class EntityLink : MonoBehaviour {

        public IEntity entity { get; private set; }

        public void Link(IEntity entity, IContext context) {
            if (this.entity != null) throw new EntitasException(name + " is linked to " + this.entity + " already", "Unlink it first.");
            this.entity = entity;
            entity.Retain(this);
        }

        public void Unlink() {
            if (entity == null) throw new EntitasException(name + " is linked to no entity", "Link it first.");
            entity.Release(this);
            entity = null;
        }
    }

    public static class GameObjectExtension {

        public static EntityLink Link(this GameObject gameObject, IEntity entity, IContext context) {
            var link = gameObject.GetEntityLink() ?? gameObject.AddComponent<EntityLink>();
            link.Link(entity, context);
            return link;
        }

        public static void Unlink(this GameObject gameObject) { gameObject.GetEntityLink().Unlink(); }

        public static EntityLink GetEntityLink(this GameObject gameObject) {
            var links = gameObject.GetComponents<EntityLink>();
            return links.Length > 0 ? links[0] : null;
        }
    }
}
