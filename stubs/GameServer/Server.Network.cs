// Stand-in for the game's server: the resource id, the user values and the push calls (kept in Logs).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        private readonly Dictionary<string, string> _userValues = new Dictionary<string, string>();

        [Route("/apiResource/lastResId")]
        private string ResourceLastResId(Request r)
        {
            return Ok(new Dictionary<string, object> { { "last_resource_res_id", ReadData("last_resource_res_id.txt") } });
        }

        [Route("/apiUserValue/set")]
        private string UserValueSet(Request r)
        {
            _userValues[r.Field("key")] = r.Field("value");
            return Ok(new Dictionary<string, object>());
        }

        [Route("/apiUserValue/getAll")]
        private string UserValueGetAll(Request r)
        {
            var values = _userValues.Select(kv => new Dictionary<string, string> { { "key", kv.Key }, { "value", kv.Value } }).ToList();
            return Ok(new Dictionary<string, object> { { "value_cnt", values.Count }, { "values", values } });
        }

        [Route("/apiUserValue/removeKey")]
        private string UserValueRemoveKey(Request r)
        {
            _userValues.Remove(r.Field("key"));
            return Ok(new Dictionary<string, object>());
        }

        [Route("/apiUserValue/removeAll")]
        private string UserValueRemoveAll(Request r)
        {
            _userValues.Clear();
            return Ok(new Dictionary<string, object>());
        }

        // Posted as token_id by the push script, or as path segments (device, version, user key,
        // token, user id) by the game manager. The stand-in sends no push: it keeps what came.
        [Route("/apiPush/addUser")]
        private string PushAddUser(Request r)
        {
            return Logged("addUser " + (r.Segments.Length > 0 ? string.Join("/", r.Segments) : r.Field("token_id")));
        }

        [Route("/apiPush/startUpType")]
        private string PushStartUpType(Request r)
        {
            return Logged("startUpType " + r.Field("data"));
        }
    }
}
