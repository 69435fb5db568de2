using System.Collections.Generic;
using System.IO;
using System.Text;
using lorrevia.com.UCS.Json;
using Newtonsoft.Json;

namespace UCSCenter
{
    /// <summary>
    /// The whole data file of the stand-in: the accepted credentials and the owners.
    /// It is read once at start and written back whole after every change.
    /// </summary>
    internal class CenterData
    {
        public List<CenterUser> Users { get; set; }
        public List<CenterOwner> Owners { get; set; }

        public static CenterData Load(string inPath)
        {
            CenterData data = JsonConvert.DeserializeObject<CenterData>(File.ReadAllText(inPath, Encoding.UTF8)) ?? new CenterData();
            data.Users = data.Users ?? new List<CenterUser>();
            data.Owners = data.Owners ?? new List<CenterOwner>();
            foreach (CenterOwner owner in data.Owners)
            {
                owner.Nodes = owner.Nodes ?? new List<CenterNode>();
                owner.Messages = owner.Messages ?? new List<JsonMessage>();
                owner.MessageCustomizes = owner.MessageCustomizes ?? new List<JsonMessageCustomize>();
                owner.Calendars = owner.Calendars ?? new Dictionary<string, JsonCalendar>();
                foreach (CenterNode node in owner.Nodes)
                {
                    node.Instances = node.Instances ?? new List<CenterInstance>();
                }
            }
            return data;
        }

        public void Save(string inPath)
        {
            File.WriteAllText(inPath, JsonConvert.SerializeObject(this, Formatting.Indented), new UTF8Encoding(false));
        }
    }

    /// <summary>
    /// One accepted user name and password (HTTP basic authentication).
    /// </summary>
    internal class CenterUser
    {
        public string User { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// An owner with its nodes, messages, message customizations and calendars (by calendar code).
    /// </summary>
    internal class CenterOwner
    {
        public string OwnerID { get; set; }
        public string OwnerCD { get; set; }
        public List<CenterNode> Nodes { get; set; }
        public List<JsonMessage> Messages { get; set; }
        public List<JsonMessageCustomize> MessageCustomizes { get; set; }
        public Dictionary<string, JsonCalendar> Calendars { get; set; }
    }

    /// <summary>
    /// A node of an owner and its instances. Samples: the statistics samples of the node itself.
    /// </summary>
    internal class CenterNode
    {
        public string NodeID { get; set; }
        public string NodeCD { get; set; }
        public InstanceTypeCode InstanceType { get; set; }
        public List<CenterInstance> Instances { get; set; }
        public List<JsonResourceExtension> Samples { get; set; }
    }

    /// <summary>
    /// An instance of a node. An Unknown instance is listed only when asked for (Select=900).
    /// Samples: its statistics samples, each one monitor type, a time and the figures measured then.
    /// </summary>
    internal class CenterInstance
    {
        public string InstanceID { get; set; }
        public string InstanceName { get; set; }
        public bool Unknown { get; set; }
        public List<JsonResourceExtension> Samples { get; set; }
    }
}
