/*
 * Editor context-menu steps that prepare a scene's breakable props. FindObjects collects every
 * object tagged IsDynamic into Destroyable. SetEnum adds a Decoration to each object and records
 * Object in its list. SetSecondEnum then appends a type chosen by mesh name, and SetDamageTaker
 * adds a DmgTaker. Every step works on the shared Destroyable array, so FindObjects must run
 * first. SetSecondEnum also needs the Decoration that SetEnum added, and a MeshFilter with a mesh
 * on every object.
 */
using UnityEngine;
using Animals;

namespace Animals
{
    public class SetDestroyableObjects : MonoBehaviour
    {
        public GameObject[] Destroyable;
        /// <summary>
        /// These meshes are compared only by name against each object's shared mesh, so each one
        /// must be assigned before SetSecondEnum runs.
        /// </summary>
        public Mesh trafficLight;
        public Mesh Fence;         
        public Mesh Tree1;   
        public Mesh Tree2;   
        public Mesh Tree3;   
        public Mesh Bush1;  
        public Mesh Bush2;  
        public Mesh Bush3;   
        public Mesh Graveyard1;   
        public Mesh Graveyard2;   
        public Mesh Trash;  
        public Mesh Hydrant;   
        public Mesh Bench;

        [ContextMenu("FindObjects")]
        public void FindObj()
        {
           Destroyable = GameObject.FindGameObjectsWithTag("IsDynamic");
        }


        [ContextMenu("RemoveDecoration")]
        public void RemoveDecoration()
        {
            // GetComponent returns only the first Decoration, so an object that got several from
            // repeated SetEnum runs loses one per run.
            foreach (GameObject g in Destroyable )
            {
                if (g.GetComponent<Decoration>() != null)
                    DestroyImmediate(g.GetComponent<Decoration>());
               
            }
        }


        [ContextMenu("SetEnum")]
        public void SetEnum()
        {
            Decoration dcr;

            foreach (GameObject g in Destroyable)
            {
                g.AddComponent<Decoration>(); 
            }

            foreach (GameObject g in Destroyable)
            {

                dcr = g.GetComponent<Decoration>();
                dcr.decorationsArray.Add( Decoration.TypeOfDecoration.Object);
            }
        }

        [ContextMenu("SetSecondEnum")]
        public void SetSecondEnum()
        {
            Decoration dcr;
            MeshFilter msh;

            foreach (GameObject g in Destroyable)
            {
                dcr = g.GetComponent<Decoration>();
                msh = g.GetComponent<MeshFilter>();

                // The checks are independent ifs, so a mesh matching none of the names gets
                // nothing beyond Object, and one matching several names gets several entries; for
                // example, a mesh named like Tree2 ends with the list Object, Tree.
                if (msh.sharedMesh.name == trafficLight.name)
                    dcr.decorationsArray.Add( Decoration.TypeOfDecoration.Trafficlight);

                if (msh.sharedMesh.name == Fence.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Fence);

                if (msh.sharedMesh.name == Tree1.name || msh.sharedMesh.name == Tree2.name || msh.sharedMesh.name == Tree3.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Tree);

                if (msh.sharedMesh.name == Bush1.name || msh.sharedMesh.name == Bush2.name || msh.sharedMesh.name == Bush3.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Bush);

                if (msh.sharedMesh.name == Graveyard1.name || msh.sharedMesh.name == Graveyard2.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Graveyard);

                if (msh.sharedMesh.name == Trash.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Trash);

                if (msh.sharedMesh.name == Hydrant.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Hydrant);

                if (msh.sharedMesh.name == Bench.name)
                    dcr.decorationsArray.Add(Decoration.TypeOfDecoration.Bench);
            }
        }

        [ContextMenu("SetDamageTaker")]
        public void SetDamageTaker()
        {
            foreach (GameObject g in Destroyable)
            {
                // A DmgTaker is added only where none is, so a repeat sets the same one.
                if (g.GetComponent<DmgTaker>() == null) g.AddComponent<DmgTaker>();
                g.GetComponent<DmgTaker>().maxHP = 1;
                g.GetComponent<DmgTaker>().type = DmgTaker.Type.neutral;
                g.GetComponent<DmgTaker>().canTakeDmg = true;
            }
        }
    }
}
