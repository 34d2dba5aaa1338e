/*
 * Maps a relationship row keyed by RelationshipID that carries an AssetClassID as a plain int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Relationship
    {
        public int RelationshipID { get; set; }
        public int AssetClassID { get; set; }
    }
}
