/*
 * Answers type-ahead searches over roles, users, permissions and access control rules from a
 * static word index. Query rebuilds the index when it is missing or more than a minute old. It
 * then treats each search word as a key prefix and keeps only the references found for every word.
 * The index is shared by all callers, and the model passed in is used only when rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework.Web.Rest;

namespace ZenlaDex.User.Model
{
    public class Suggest
    {
        static Dictionary<string, List<SearchRef>> cache;
        static DateTime lastAccess = DateTime.MinValue;

        public static IEnumerable<SearchRef> Query(string term, string path, UserModel model)
        {
            // lastAccess is set only by BuildIndex, so this measures the time since the last
            // build, not since the last query.
            if (cache == null || DateTime.Now - TimeSpan.FromMinutes(1) > lastAccess)
                BuildIndex(model);

            IEnumerable<SearchRef> matches = null;

            // Splitting on single spaces turns an empty term or doubled spaces into an empty word,
            // which every key starts with, so it matches everything.
            foreach (var t in term.ToLower().Split(' '))
            {
                IEnumerable<SearchRef> temp = new List<SearchRef>();

                foreach (string key in cache.Keys)
                    if (key.StartsWith(t.ToLower()))
                        temp = temp.Concat(cache[key]);

                if (matches == null)
                    matches = temp;
                else
                    matches = matches.Intersect(temp);
            }
            matches = matches.Distinct();

            if (path != null)
            {
                matches = matches.Select(r => new SearchRef
                {
                    HRef = path + r.HRef,
                    Name = r.Name,
                    Type = r.Type,
                    Revision = r.Revision,
                    Parent = r.Parent != null ?
                        new SearchRef { HRef = path + r.Parent.HRef, Name = r.Parent.Name, Type = r.Parent.Type, Revision = r.Parent.Revision } : null
                }).ToList();
            }
            return matches;
        }

        private static void BuildIndex(UserModel model)
        {
            var dict = new Dictionary<string, List<SearchRef>>();

            var query = Role.All("role/", model)
                .Concat(User.All("user/", model))
                .Concat(Permission.All("permission/", model))
                .Concat(AccessControlRule.All("rule/", model))
                .OrderBy(s => s.Name + s.Type);

            foreach (var option in query)
            {
                // Keys are each lowercased word of the name, the type, and "type:" followed by the
                // type, so "type:role" finds every role. The Contains check stops a name that
                // repeats a word from adding the same reference twice.
                var terms = option.Name.Split(' ').Select(x => x.ToLower()).Concat(new[] { option.Type.ToLower(), "type:" + option.Type.ToLower() });

                foreach (var term in terms)
                {
                    if (!dict.ContainsKey(term))
                        dict.Add(term, new List<SearchRef> { option });
                    else
                    {
                        var i = dict[term];
                        
                        if(!i.Contains(option))
                            i.Add(option);
                    }
                }
            }
            lastAccess = DateTime.Now;
            cache = dict;
        }
    }
}
