// SQL Server stand-in on SQLite: where the database's views come from.
// On SQL Server the views are made by the DB project's script; the stand-in makes them from the same script.
//
// Contract:
// - The appSetting "SqlServerStandIn.Views" names an embedded script as "resource, assembly", e.g.
//     <add key="SqlServerStandIn.Views" value="AssetInspector.DB.Views.sql, AssetInspector.DB" />
//   The script is SQL Server's: batches separated by GO lines, each one "CREATE VIEW [dbo].[name] AS SELECT ...".
// - When the stand-in creates a database, a set of the model that a view of the script is named after gets that
//   view in place of its table: the view's batch runs after the tables, through the stand-in's command (which
//   drops "[dbo]." and serves getdate(), as for any other command).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    public static class Views
    {
        public const string SettingName = "SqlServerStandIn.Views";

        private static readonly Regex Go = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        private static readonly Regex ViewName = new Regex(@"\bCREATE\s+VIEW\s+(?:\[?dbo\]?\.)?\[?(?<name>\w+)\]?", RegexOptions.IgnoreCase);

        /// <summary>The script's batches, none when the setting is not there.</summary>
        internal static List<string> Batches()
        {
            string setting = ConfigurationManager.AppSettings[SettingName];
            if (string.IsNullOrWhiteSpace(setting)) return new List<string>();
            string[] parts = setting.Split(new[] { ',' }, 2);
            using (Stream stream = Assembly.Load(parts[1].Trim()).GetManifestResourceStream(parts[0].Trim()))
            {
                if (stream == null) throw new InvalidOperationException("Could not find the views script '" + setting + "'.");
                using (StreamReader reader = new StreamReader(stream))
                    return Go.Split(reader.ReadToEnd()).Select(b => b.Trim().TrimEnd(';')).Where(b => b.Length > 0).ToList();
            }
        }

        /// <summary>The name of the view a batch creates.</summary>
        internal static string Name(string batch)
        {
            return ViewName.Match(batch).Groups["name"].Value;
        }
    }
}
