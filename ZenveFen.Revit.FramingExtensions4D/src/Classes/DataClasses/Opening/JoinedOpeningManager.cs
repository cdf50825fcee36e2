using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The joins of a frame host's openings (each the unique ids of the openings framed as one),
    /// kept on the host under the joined openings schema.
    /// </summary>
    public class JoinedOpeningManager
    {
        /// <summary>Openings whose boxes are nearer than this are joined by the auto join.</summary>
        private const double Tolerance = 1e-6;

        public List<JoinedOpenig> OpeningJoins { get; set; } = new List<JoinedOpenig>();

        /// <summary>The joins kept on the host; none when nothing is kept or it can't be read.</summary>
        public static JoinedOpeningManager GetPersisted(FramingHost frameHost)
        {
            try
            {
                var schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
                var entity = schema == null ? null : frameHost.DirectFrameHost.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    var data = entity.Get<IDictionary<string, string>>(FrameHostJoinedOpeningsExtendedData.FieldName);
                    if (data.TryGetValue(FrameHostJoinedOpeningsExtendedData.FieldName, out var xml)
                        && Serializer.DeserializeXml(xml, typeof(JoinedOpeningManager), true) is JoinedOpeningManager persisted)
                    {
                        return persisted;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return new JoinedOpeningManager();
        }

        public void PersistOn(FramingHost frameHost)
        {
            var schema = FrameHostJoinedOpeningsExtendedData.GetOrCreateSchema();
            if (schema == null)
            {
                return;
            }
            var element = frameHost.DirectFrameHost;
            var field = schema.GetField(FrameHostJoinedOpeningsExtendedData.FieldName);
            var entity = element.GetEntity(schema);
            IDictionary<string, string> data = new Dictionary<string, string>();
            if (entity.IsValid())
            {
                data = entity.Get<IDictionary<string, string>>(field);
            }
            else
            {
                entity = new Entity(schema);
            }
            data[FrameHostJoinedOpeningsExtendedData.FieldName] = this.SerializeXml();
            entity.Set(field, data);
            element.SetEntity(entity);
        }

        /// <summary>Openings that are no longer among the host's leave their joins; a join left with fewer than two goes.</summary>
        public void ClearNonExistingopenings(List<FrameOpening> frameHostOpenings)
        {
            var existing = frameHostOpenings.Select(x => x.OpeningInfo.OpeningUID).ToList();
            foreach (var join in OpeningJoins)
            {
                join.JoinedOpenings.RemoveAll(uid => !existing.Contains(uid));
            }
            OpeningJoins.RemoveAll(x => x.JoinedOpenings.Count < 2);
        }

        /// <summary>
        /// Joins the host's openings that touch or overlap (their boxes), each group of them
        /// reaching one another one join (merged into a kept join that shares an opening), and
        /// keeps the joins on the host.
        /// </summary>
        public static void AutoJoinFrameHostOpenings(FramingHost frameHost, UIDocument uiDoc)
        {
            var openings = FrameOpeningUtils.GetFrameHostOpenings(frameHost)
                .Select(x => new { x.UniqueId, Box = x.get_BoundingBox(null) })
                .Where(x => x.Box != null)
                .Select(x => new { x.UniqueId, Box = new Outline(x.Box.Min, x.Box.Max) })
                .ToList();
            var groups = new List<List<int>>();
            for (var i = 0; i < openings.Count; i++)
            {
                var touching = groups.Where(g => g.Any(j => openings[i].Box.Intersects(openings[j].Box, Tolerance))).ToList();
                var group = touching.SelectMany(g => g).Concat(new[] { i }).ToList();
                groups.RemoveAll(touching.Contains);
                groups.Add(group);
            }

            var manager = GetPersisted(frameHost);
            foreach (var uids in groups.Where(g => g.Count > 1).Select(g => g.Select(i => openings[i].UniqueId).ToList()))
            {
                var join = manager.OpeningJoins.Find(x => x.JoinedOpenings.Intersect(uids).Any());
                if (join == null)
                {
                    manager.OpeningJoins.Add(new JoinedOpenig { JoinedOpenings = uids });
                }
                else
                {
                    join.JoinedOpenings = join.JoinedOpenings.Union(uids).ToList();
                }
            }
            manager.PersistOn(frameHost);
        }
    }
}
