/*
 * Maps a classification with a title; ClassificationID is the key by the class-name-plus-ID naming
 * convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Classification
    {
        public int ClassificationID { get; set; }
        public string ClassificationTitle { get; set; }
    }
}
