/*
 * Snapshots a DrawContainer's paths, regions and texts, and restores them later. Copy clones every
 * member into three typed arrays and packs them as object[] { paths, regions, texts }. Recover
 * expects that exact shape and rebuilds each list from fresh clones.
 */
using BeldeMex.Model;

namespace BeldeMex.Record
{
    public  class ContainerSmartOper
    {

        public static object Copy(DrawContainer container)
        {
            PathMember[] paths = new PathMember[container.Paths.Count];
            for (int i = 0; i < paths.Length; i++)
            {
                // Cloning means later edits to the container do not change the snapshot.
                paths[i] = container.Paths[i].Clone();
            }
            RegionMember[] regions = new RegionMember[container.Regions.Count];
            for (int i = 0; i < regions.Length; i++)
            {
                regions[i] = container.Regions[i].Clone();
            }
            TextMember[] texts = new TextMember[container.Texts.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = container.Texts[i].Clone();
            }
            return new object[] { paths, regions, texts };
        }

        public static void Recover(DrawContainer container, object data)
        {
            object[] member = data as object[];
            // The data should be the three-slot array from Copy; any other length leaves the
            // container untouched.
            if (member.Length != 3) return;
            PathMember[] paths_old = member[0] as PathMember[];
            // A null slot leaves that list as it is, so only the present kinds are replaced.
            if (paths_old != null)
            {
                container.Paths.Clear();
                for (int i = 0; i < paths_old.Length; i++)
                {
                    // The snapshot is cloned again rather than reused, so the same history entry
                    // can be restored many times without sharing live objects.
                    container.Paths.Add(paths_old[i].Clone());
                }
            }
            RegionMember[] regions_old = member[1] as RegionMember[];
            if (regions_old != null)
            {
                container.Regions.Clear();
                for (int i = 0; i < regions_old.Length; i++)
                {
                    container.Regions.Add(regions_old[i].Clone());
                }
            }
            TextMember[] text_old = member[2] as TextMember[];
            if (text_old != null)
            {
                container.Texts.Clear();
                for (int i = 0; i < text_old.Length; i++)
                {
                    container.Texts.Add(text_old[i].Clone());
                }
            }
        }
    }
}
