/*
 * Sets up an Entity Framework code-first model for a usage database and seeds a newly created copy
 * of it. OnModelCreating fixes keys, string lengths, required columns and links between the sets.
 * Programs own menu-ID and program-code aliases. Reports point to a required system record and an
 * optional program, and system records point to a required licence. The nested Initializer creates
 * the database only when none exists, then adds a fixed table of menu IDs with display names and
 * one licence for each of eight licence types, all saved by one SaveChanges call. The seed depends
 * on this model, because CreateIfNotExists builds the schema from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using static Galrono.UsageModel.Utilities.Constants;
using System.Data.Entity.Migrations;  // need this for the EF5.0 version of AddOrUpdate

namespace Galrono.UsageModel.ServiceModel
{
    /// <summary>
    /// The context tracks six entity sets. EF builds its model from conventions first and then
    /// applies the fluent rules in OnModelCreating, which win wherever they disagree with a
    /// convention. A key or length set there therefore overrides whatever the property names or
    /// types alone would give.
    /// </summary>
    public class UsageServiceEntities : DbContext
    {
        #region c'tors
        /// <summary>
        /// The "name=UsageServiceEntities" form tells DbContext to look up a connection string with
        /// that name in the application configuration. With the "name=" prefix, EF throws when no
        /// such entry exists instead of falling back to a database named by convention.
        /// </summary>
        public UsageServiceEntities() : base("name=UsageServiceEntities") { }
        /// <summary>
        /// The argument goes straight to DbContext, which accepts either a full connection string
        /// or the name of a configured one. Callers can use this to point the same model at another
        /// database, for example a test copy.
        /// </summary>
        public UsageServiceEntities(string connectionString) : base(connectionString) { }
        #endregion c'tors

        #region Model builder
        /// <summary>
        /// EF calls this once per context type and caches the model it builds, so these rules apply
        /// to every instance created afterwards in the same application domain. Because the
        /// initializer below never alters an existing database, edits here only shape the schema of
        /// databases it creates from then on.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // MenuID is both the key and a caller-supplied value. With
            // DatabaseGeneratedOption.None, EF sends the value as set, so the seed's -1 or 22335
            // are stored exactly, and a second row with an ID already present fails at save with a
            // key violation. Each map needs a program through ProgramID, and deleting that program
            // deletes its menu maps in the database.
            modelBuilder.Entity<MenuIDMap>().HasKey(m => m.MenuID)
                .Property(m => m.MenuID)
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            // Relationships
            // MenuIdMap -> ProgramIdentity is One-to-Many
            modelBuilder.Entity<MenuIDMap>()
                .HasRequired(m => m.Program).WithMany(pi => pi.MenuIDMaps)
                .HasForeignKey(m => m.ProgramID)
                .WillCascadeOnDelete();

            // HACK! override the maxLength, to possibly identify 
            // the length in the database
            modelBuilder.Entity<ProgramCodeMap>()
                .Property(p => p.Executable)
                .HasMaxLength(256);
            // Bounding ProgramCode at 256 matters because it becomes the key just below. Without a
            // length, a string maps to an unbounded column, which SQL Server cannot use in a
            // primary key index.
            modelBuilder.Entity<ProgramCodeMap>()
                .Property(p => p.ProgramCode)
                .HasMaxLength(256);

            // Because the code itself is the key, the same code cannot be stored twice, even for
            // different programs, so each code resolves to exactly one program. Several codes can
            // still map to one program through the relationship that follows.
            modelBuilder.Entity<ProgramCodeMap>().HasKey(p => p.ProgramCode);
            // Like the menu maps, code maps cannot exist without a program. WillCascadeOnDelete
            // makes the database remove them when that program row is deleted, so deleting one
            // ProgramIdentity can clear rows from both alias tables at once.
            modelBuilder.Entity<ProgramCodeMap>()
                .HasRequired(p => p.Program).WithMany(pi => pi.ProgramCodeMaps)
                .HasForeignKey(p => p.ProgramID)
                .WillCascadeOnDelete();

            // ProgramIdentity is the parent of the menu maps, the code maps and, optionally,
            // reports. The seed creates its instances without setting ProgramID and links children
            // only through navigation properties, so EF fills the children's ProgramID foreign
            // keys from this key when it saves.
            modelBuilder.Entity<ProgramIdentity>().HasKey(pi => pi.ProgramID);
            // FriendlyName is required and capped at 256 characters. EF validates both before it
            // writes, so a ProgramIdentity with a null name or a 300-character name makes
            // SaveChanges throw a validation exception. No unique rule is set on the name, so two
            // programs may share one.
            modelBuilder.Entity<ProgramIdentity>()
                .Property(pi => pi.FriendlyName)
                .IsRequired()
                .HasMaxLength(256);

            // ReportID alone identifies a report. Nothing here changes how its value is produced,
            // so that follows EF's conventions for the key's type.
            modelBuilder.Entity<Report>().HasKey(r => r.ReportID);
            // RawID must be present, so EF validation rejects a report without one. Each report
            // must belong to one system record, and deleting that record cascades to its reports.
            // The program link is optional, so a report can be stored with no program at all. No
            // cascade is set for that link, so deleting a program is not configured to remove the
            // program's reports.
            modelBuilder.Entity<Report>()
                .Property(r => r.RawID)
                .IsRequired();
            // relationships
            // Report -> SystemInformation is Many-to-One
            modelBuilder.Entity<Report>()
                .HasRequired(r => r.SystemInformation).WithMany(si => si.Reports)
                .HasForeignKey(r => r.SystemID)
                .WillCascadeOnDelete();
            // Report -> ProgramIdentity is Many-to-One
            modelBuilder.Entity<Report>()
                .HasOptional(r => r.ProgramIdentity).WithMany(pi => pi.Reports)
                .HasForeignKey(r => r.ProgramID);

            // The system record's key is also the value every report copies into its own SystemID
            // foreign key. The report column must therefore hold exactly the values stored here.
            modelBuilder.Entity<SystemInformation>().HasKey(si => si.SystemID);
            // The key is limited to 64 in length. EF validation rejects a longer value at
            // SaveChanges, before anything is written.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.SystemID)
                .HasMaxLength(64);
            // OS is required with a cap of 256. The caps on the fields below are smaller, so the
            // same incoming text may fit one column and fail another. Every required field in this
            // group must be non-null when saved.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.OS)
                .IsRequired()
                .HasMaxLength(256);
            // Platform allows only 16 characters. For example, a 17-character platform string
            // fails EF validation at SaveChanges, and none of that call's changes are written.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.Platform)
                .IsRequired()
                .HasMaxLength(16);
            // Bundle shares the 16-character cap with Platform. Any value wider than that must be
            // shortened before the record is saved, or the save fails as a whole.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.Bundle)
                .IsRequired()
                .HasMaxLength(16);
            // Product is capped at 64, four times the width of Platform and Bundle but a quarter
            // of OS.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.Product)
                .IsRequired()
                .HasMaxLength(64);
            // ProductVersion is capped at 32. For example, a version string of 33 characters is
            // rejected by validation, even though it would fit the Product column above.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.ProductVersion)
                .IsRequired()
                .HasMaxLength(32);
            // UserID is required and capped at 64. The licence link uses LicenseCode on this side
            // while the licence key is LicenceCode. The two are paired by this configuration, not
            // by matching names, so both spellings must stay as they are in the lambdas. No
            // WillCascadeOnDelete call is made here, so EF's default convention for required
            // one-to-many links decides what deleting a licence does to its systems.
            modelBuilder.Entity<SystemInformation>()
                .Property(si => si.UserID)
                .IsRequired()
                .HasMaxLength(64);
            // SystemInformation -> Licence is Many-to-One
            modelBuilder.Entity<SystemInformation>()
                .HasRequired(si => si.Licence).WithMany(li => li.Systems)
                .HasForeignKey(si => si.LicenseCode);

            // LicenceCode is the licence key and also the property the seed's AddOrUpdate matches
            // on. Changing one without the other would make the seed insert or update by a value
            // that is not the key.
            modelBuilder.Entity<Licence>().HasKey(l => l.LicenceCode);
        }
        #endregion Model builder

        #region Properties
        /// <summary>
        /// DbContext finds these public DbSet properties when it is constructed and assigns them,
        /// so they are usable without explicit setup. Each one also brings its entity type into the
        /// model.
        /// </summary>
        public DbSet<MenuIDMap> MenuIDMaps { get; set; }
        public DbSet<ProgramCodeMap> ProgramCodeMaps { get; set; }
        public DbSet<ProgramIdentity> ProgramIdentities { get; set; }
        public DbSet<Report> Reports { get; set; }
        /// <summary>
        /// The set is named SystemsInformation, but EF's table-naming convention works from the
        /// entity type name. The table name therefore comes from SystemInformation, not from this
        /// property.
        /// </summary>
        public DbSet<SystemInformation> SystemsInformation { get; set; }
        /// <summary>
        /// The seed's AddOrUpdate runs against this set. Systems reference its rows through
        /// LicenseCode, so a licence row has to exist before any system that names it is saved.
        /// </summary>
        public DbSet<Licence> Licences { get; set; }
        #endregion Properties
        #region Inner Classes
        /// <summary>
        /// Implementing IDatabaseInitializer directly, rather than deriving from one of EF's
        /// ready-made initializers, keeps every creation and seeding decision in the method below.
        /// EF calls it only when it is registered as the initializer for this context.
        /// </summary>
        public class Initializer : IDatabaseInitializer<UsageServiceEntities>
        {
            /// <summary>
            /// The method checks for an existing database and creates one if needed. It then builds
            /// the default menu list, loads the stored program and menu rows into the context, and
            /// adds each default not yet stored. Finally it merges the eight licences and saves
            /// once. Every database access goes through the context passed in, so the changes it
            /// stages are committed by the final SaveChanges and nowhere else.
            /// </summary>
            public void InitializeDatabase(UsageServiceEntities context)
            {
                //
                // Similar to the Reports Server, the simplest way to populate the EF managed
                // Usage Database is to make use of an IDatabaseInitializer<> custom
                // class. This will populate the database with a set of default entries, for 
                // example the set of RawIDtoProduct Mappings and Licensing information
                //
                // For safety, initialize only if there is no database "file" in the File System
                //
                try
                {
                    // Seeding is gated on this check alone. If the database exists, even empty or
                    // half filled, the method does nothing. Adding entries to the list below
                    // therefore affects only databases created afterwards, and an existing
                    // database must be dropped to be seeded again.
                    if (!context.Database.Exists())
                    {
                        // This code will be executed the first time that the service 
                        // if the database doesn't exist
                        context.Database.CreateIfNotExists();
                        // Each entry pairs a fixed MenuID with a new, untracked ProgramIdentity
                        // holding a display name, and nothing reaches the context until the loop
                        // below adds it. The MenuIDs are distinct and run in ascending order from
                        // -1 to 22335. Display names do repeat, for instance "Map Linking" under
                        // 1462 and 9002.
                        List<MenuIDMap> defaultMIDs = new List<MenuIDMap>();
                        // -1 is a usable key because MenuID is not generated by the database. This
                        // row is stored with exactly that negative value and sits apart from all
                        // the positive IDs that follow.
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Unknown" }, MenuID = -1 });
                        // Traced through the loop: no map with MenuID 4 is found, and the name
                        // lookup for "Map Grid" finds no program. The map and its new program are
                        // both added and saved together, and the map's ProgramID is filled from
                        // that program on save.
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Map Grid" }, MenuID = 4 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Scaled Output" }, MenuID = 5 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Surfaces menu" }, MenuID = 6 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Drillholes menu" }, MenuID = 7 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Structure Symbols" }, MenuID = 8 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ColourMap menu" }, MenuID = 9 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Discover3D menu" }, MenuID = 11 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Link Documents" }, MenuID = 15 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Configuration" }, MenuID = 16 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "About Discover" }, MenuID = 17 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit" }, MenuID = 18 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Help" }, MenuID = 19 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Enhanced Layer Control" }, MenuID = 20 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Auto-Shade" }, MenuID = 21 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "GraphMap menu" }, MenuID = 22 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Temporal Trends menu" }, MenuID = 25 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Map Autogrid" }, MenuID = 26 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "GeoChem menu" }, MenuID = 27 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Images menu" }, MenuID = 28 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "License Manager" }, MenuID = 29 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Dynamic ScaleBar" }, MenuID = 30 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Clone Style" }, MenuID = 31 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Select by Group" }, MenuID = 32 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Seismic Sections" }, MenuID = 50 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "User Guide" }, MenuID = 193 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Online Knowledge Base" }, MenuID = 195 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Tutorials" }, MenuID = 197 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "3D Help" }, MenuID = 198 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Check for Update" }, MenuID = 199 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Send Product Improvement Suggestions" }, MenuID = 200 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "3D User Guide" }, MenuID = 201 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "3D Tutorials" }, MenuID = 202 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Usage Data" }, MenuID = 203 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Restore Autosave Workspace" }, MenuID = 454 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Style Picklists" }, MenuID = 601 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Apply Picklist" }, MenuID = 602 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Apply Object Style" }, MenuID = 603 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Setup Table" }, MenuID = 604 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Enter Data" }, MenuID = 605 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Apply Structure Symbols" }, MenuID = 606 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Text Search and Replace" }, MenuID = 1001 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Extract Nodes" }, MenuID = 1002 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Update Coordinates" }, MenuID = 1003 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Transform Coordinates" }, MenuID = 1004 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Proximity Search" }, MenuID = 1006 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "DigData menu" }, MenuID = 1007 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Assign Values" }, MenuID = 1009 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "MicroMine Import" }, MenuID = 1010 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Line Orientation" }, MenuID = 1011 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Build Objects from Table" }, MenuID = 1014 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Surpac String Import" }, MenuID = 1015 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Surpac String Export" }, MenuID = 1016 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Advanced ASCII Import" }, MenuID = 1017 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Synelin ASCII Import as Points" }, MenuID = 1018 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Geosoft Database Import" }, MenuID = 1019 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create Stacked Profiles" }, MenuID = 1020 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "acQuire Database Import" }, MenuID = 1021 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Synelin ASCII Import as Polylines" }, MenuID = 1022 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Synelin ASCII Export" }, MenuID = 1023 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "MineSight SRG Import" }, MenuID = 1024 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "MineSight SRG Export" }, MenuID = 1025 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vulcan Archive Import" }, MenuID = 1026 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vulcan Archive Export" }, MenuID = 1027 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Galrono PA Located Image Import" }, MenuID = 1028 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "DataShed Database Import Menu" }, MenuID = 1030 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Transform Vector File" }, MenuID = 1031 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "DraraNia Import Menu" }, MenuID = 1032 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ioGAS Import Menu" }, MenuID = 1033 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "LIDAR LAS (ASPRS) Import" }, MenuID = 1034 });
                        // In a regular C# string literal each \\ is a single backslash, so the
                        // stored name is ALG\ECW\JP2000 Import. The same applies to the
                        // mapper-state entry further down.
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ALG\\ECW\\JP2000 Import" }, MenuID = 1035 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vector Import" }, MenuID = 1036 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vector Export" }, MenuID = 1037 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create Map Legend" }, MenuID = 1101 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Label Creator" }, MenuID = 1102 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Format Text" }, MenuID = 1103 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Apply See Thru Shading" }, MenuID = 1104 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Modify MI Label Angles" }, MenuID = 1105 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Styles Library" }, MenuID = 1106 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Line Annotation" }, MenuID = 1107 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Add Scaled Frame to Layout" }, MenuID = 1108 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Make Custom Titleblock" }, MenuID = 1109 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Update Text Labels from Table" }, MenuID = 1110 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Update Table from Text Labels" }, MenuID = 1111 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Colour Text Labels from Legend" }, MenuID = 1112 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "MapShop menu" }, MenuID = 1113 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Compute Area Change" }, MenuID = 1200 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Key in Shapes" }, MenuID = 1201 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Thin Polyline by Node Number" }, MenuID = 1202 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Clip to Polygon" }, MenuID = 1203 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Donut Polygons" }, MenuID = 1204 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Line Cut" }, MenuID = 1206 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Thin Polyline by Position" }, MenuID = 1207 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Change Line Direction" }, MenuID = 1208 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Split MultiPolys" }, MenuID = 1209 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Offset Object" }, MenuID = 1210 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Polyline Smoother" }, MenuID = 1212 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Transform Object" }, MenuID = 1213 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Align Objects" }, MenuID = 1214 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "PolyBuilder" }, MenuID = 1215 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-File Open" }, MenuID = 1304 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-Append" }, MenuID = 1305 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-MIF Import" }, MenuID = 1306 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-MIF Export" }, MenuID = 1307 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-Pack" }, MenuID = 1308 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Workspace Editor" }, MenuID = 1311 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Alter Map Bounds" }, MenuID = 1312 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Save Tables and Workspace" }, MenuID = 1313 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-Table Reproject" }, MenuID = 1314 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Open Workspace Advanced" }, MenuID = 1315 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Close All" }, MenuID = 1316 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-Table Structure Manager" }, MenuID = 1318 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Table Split" }, MenuID = 1319 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Make Movie or Animation" }, MenuID = 1320 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Line Concat" }, MenuID = 1324 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Insert Nodes" }, MenuID = 1325 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Distance Calculator" }, MenuID = 1326 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multiple Column Update" }, MenuID = 1330 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Add Unique Identifer" }, MenuID = 1331 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Sort a Table" }, MenuID = 1332 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Local Grid Layout" }, MenuID = 1333 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Current Mapper Projection" }, MenuID = 1403 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Set Default Table View" }, MenuID = 1404 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Fit Map Window to Selected Object" }, MenuID = 1406 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Zoom to Extents of Selected Object" }, MenuID = 1407 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Save Mapper State\\Restore Mapper State" }, MenuID = 1408 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Distance and Bearing tool" }, MenuID = 1411 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Standard Views" }, MenuID = 1412 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Favourite Projections" }, MenuID = 1413 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Favourite Tables" }, MenuID = 1414 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Favourite Workspaces" }, MenuID = 1415 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Favourite MapBasics" }, MenuID = 1416 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Select by Graphical Styles" }, MenuID = 1417 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Map Preferences" }, MenuID = 1461 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Map Linking" }, MenuID = 1462 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Match Window Sizes" }, MenuID = 1463 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Link this map" }, MenuID = 1464 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Cursor Position Menu" }, MenuID = 1465 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Galrono PA Located Image Export" }, MenuID = 1469 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View In 3D" }, MenuID = 1471 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Convert Map to Registered Raster" }, MenuID = 1472 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Never show Frame Contents" }, MenuID = 1501 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Frame Contents when Layout Active" }, MenuID = 1502 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Always Show Frame Contents" }, MenuID = 1503 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Set Layout extents to Fit Contents" }, MenuID = 1504 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Add Frame Titles" }, MenuID = 1505 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Add Line and Point Labels" }, MenuID = 1998 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Plot Vectors" }, MenuID = 1999 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Interactive" }, MenuID = 2000 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Start GraphMap" }, MenuID = 2001 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create Voronoi Polygons" }, MenuID = 2002 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Label Contour Lines" }, MenuID = 2003 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid Information" }, MenuID = 2004 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Contours to 3D DXF" }, MenuID = 2005 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Grid to ASCII file" }, MenuID = 2006 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Select by Value" }, MenuID = 2007 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid Filter" }, MenuID = 2009 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Modify Grid Display" }, MenuID = 2010 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Make Legend for Grid" }, MenuID = 2012 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Toggle Support for Vertical Mapper Grid" }, MenuID = 2013 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Open Linked Documents" }, MenuID = 2015 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Document Link Setup" }, MenuID = 2016 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Reproject Coordinates" }, MenuID = 2017 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "DBMS Auto Refresh" }, MenuID = 2018 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit GraphMap" }, MenuID = 2020 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Draw Grid Profile" }, MenuID = 2021 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Assign Values from Grid" }, MenuID = 2022 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Contour Label Positioner" }, MenuID = 2023 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Precompute Grid Statistics" }, MenuID = 2024 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid Handler Preferences" }, MenuID = 2025 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid Tiler" }, MenuID = 2026 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "RGB Colourizer" }, MenuID = 2040 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Classify" }, MenuID = 2205 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid to Grid Clip" }, MenuID = 2206 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Clip" }, MenuID = 2207 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Convert" }, MenuID = 2208 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create RGB" }, MenuID = 2209 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Curvature" }, MenuID = 2210 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Edit" }, MenuID = 2211 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Fill holes" }, MenuID = 2212 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Flip" }, MenuID = 2213 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Merge" }, MenuID = 2214 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Overlay" }, MenuID = 2215 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Reproject" }, MenuID = 2216 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Replace" }, MenuID = 2217 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Resample" }, MenuID = 2218 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Rotate" }, MenuID = 2219 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Shift" }, MenuID = 2220 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Slope" }, MenuID = 2221 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Split" }, MenuID = 2222 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vectorize" }, MenuID = 2223 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Viewshed" }, MenuID = 2224 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Volume" }, MenuID = 2225 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Statistics" }, MenuID = 2226 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Cut Fill" }, MenuID = 2227 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Outline" }, MenuID = 2228 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Surface Area" }, MenuID = 2229 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Select by Multiple Value Ranges" }, MenuID = 2230 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Manage Selection Overlay" }, MenuID = 2233 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "BIL Grid" }, MenuID = 2234 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ER Mapper Grid" }, MenuID = 2235 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Geosoft Grid" }, MenuID = 2236 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Surfer Grid" }, MenuID = 2237 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Vertical Mapper Grid" }, MenuID = 2238 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ESRI ASCII Grid" }, MenuID = 2239 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "USGS SDTS TAR Grid" }, MenuID = 2240 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Minex Grid" }, MenuID = 2241 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "ASCII Grid" }, MenuID = 2242 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "HGT Grid" }, MenuID = 2244 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Grid" }, MenuID = 2245 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Convert Vector File to Grid" }, MenuID = 2246 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Grid to Image" }, MenuID = 2247 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Extract Drainage Features" }, MenuID = 2248 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Large and Multi-file" }, MenuID = 2249 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Batch Process" }, MenuID = 2251 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Grid Contouring" }, MenuID = 2252 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Rectify Image" }, MenuID = 4000 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Reproject Image" }, MenuID = 4001 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Image Properties" }, MenuID = 4002 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Enhance Image" }, MenuID = 4003 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Filter Image" }, MenuID = 4004 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Clip Image" }, MenuID = 4005 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Rotate Image" }, MenuID = 4006 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Convert Image" }, MenuID = 4007 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Modify Image" }, MenuID = 4008 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit Images" }, MenuID = 4100 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Trivariate Point Classification" }, MenuID = 4101 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Data Levelling" }, MenuID = 4102 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Summary Statistics" }, MenuID = 4103 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Compute Correlation Matrix" }, MenuID = 4104 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Point Classification" }, MenuID = 4105 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit GeoChem" }, MenuID = 4200 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Setup" }, MenuID = 4201 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Build Colour Table" }, MenuID = 4202 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Edit Colour Table" }, MenuID = 4203 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Apply Colour Map" }, MenuID = 4204 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Build Map for Colour Table" }, MenuID = 4205 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export to Discover Mobile" }, MenuID = 4206 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit ColourMap" }, MenuID = 4300 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Multi-Section Creator" }, MenuID = 5002 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Overlay Image on Grid" }, MenuID = 5003 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Object Manager" }, MenuID = 5005 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Open 3D Window" }, MenuID = 5007 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Open 3D Workspace" }, MenuID = 5008 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Save 3D Workspace" }, MenuID = 5009 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Refresh All 3D Data" }, MenuID = 5010 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Map in 3D" }, MenuID = 5011 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Objects in 3D" }, MenuID = 5012 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Surface in 3D" }, MenuID = 5013 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create 3D Points" }, MenuID = 5014 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create 3D Lines" }, MenuID = 5015 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Drillholes" }, MenuID = 5016 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Sections" }, MenuID = 5017 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Logs" }, MenuID = 5018 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Section Layer" }, MenuID = 5020 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Intervals as 3D Points" }, MenuID = 5021 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "3D Display Wizard" }, MenuID = 5022 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "3D Extrusion Wizard" }, MenuID = 5023 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Toggle Auto 3D Selection" }, MenuID = 5025 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Options" }, MenuID = 5026 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit Discover3D" }, MenuID = 5027 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "View Trenches" }, MenuID = 5028 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Project Manager" }, MenuID = 8001 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Draw Section Grid" }, MenuID = 8007 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit Drillholes" }, MenuID = 8008 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Section Manager" }, MenuID = 8010 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Sections as Galrono PA Located Image" }, MenuID = 8011 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Downhole Compositing" }, MenuID = 8012 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Subset Project" }, MenuID = 8014 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "WinLoG Import" }, MenuID = 8015 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "gINT Importer" }, MenuID = 8016 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Display Downhole Data" }, MenuID = 8017 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Session Manager" }, MenuID = 8018 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Define New Section or Plan" }, MenuID = 8021 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Drillholes to 3D DXF" }, MenuID = 8022 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Add Section to Layout" }, MenuID = 8101 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Log Display" }, MenuID = 8102 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Legend Editor" }, MenuID = 8103 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Import Discover ColourMap table" }, MenuID = 8106 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create Section Collar Plan" }, MenuID = 8109 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Create Section Legend" }, MenuID = 8110 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Digitize Boundaries" }, MenuID = 8201 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Export Section Layer as 3D DXF" }, MenuID = 8202 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Calculate Maximum and EOH Values" }, MenuID = 8205 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Generate 3D Coordinates" }, MenuID = 8206 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Sectional Resource Calculator" }, MenuID = 8301 });
                        // This is the second "Map Linking" entry. Its MenuID 9002 is new, and the
                        // name lookup reads the database, so it cannot match the program staged
                        // for 1462 earlier in this same loop. With no unique rule on FriendlyName,
                        // two programs with this name can be stored. The same holds for "Match
                        // Window Sizes" next and for "Show Table(s) Info" under 9012 and 9020.
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Map Linking" }, MenuID = 9002 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Match Window Sizes" }, MenuID = 9003 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Table(s) Info" }, MenuID = 9012 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Select All" }, MenuID = 9013 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Unselect All" }, MenuID = 9014 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Open in new Map Window" }, MenuID = 9016 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Close Table" }, MenuID = 9017 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Show Table(s) Info" }, MenuID = 9020 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Compare Structure" }, MenuID = 9021 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Application" }, MenuID = 9101 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Draw State Grid" }, MenuID = 9102 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Tenement Search" }, MenuID = 9103 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Download Tenement Data" }, MenuID = 9104 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Exit Tenements" }, MenuID = 9105 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Tenements menu" }, MenuID = 9106 });
                        // 22334 and the ID after it lie far above the rest. The model places no
                        // range rule on the key, so gaps of any size between IDs are allowed.
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Undock License" }, MenuID = 22334 });
                        defaultMIDs.Add(new MenuIDMap { Program = new ProgramIdentity { FriendlyName = "Dock License" }, MenuID = 22335 });

                        // load what is already stored
                        context.MenuIDMaps.ToList();
                        // The results of both ToList calls are dropped. Their effect is that
                        // stored rows become tracked by the context, so later queries in the loop
                        // that match those rows return the same tracked instances. Assigning one
                        // as a map's program then links to it instead of inserting a copy.
                        context.ProgramIdentities.ToList();

                        // add all defaults to the DBMS
                        defaultMIDs.ForEach(menu =>
                            {
                                // Each entry costs one query by MenuID, and a second query by name
                                // runs only when that returns null. Both are LINQ to Entities
                                // queries sent to the database, so they see saved rows but not
                                // maps or programs added to the context earlier in this loop.
                                MenuIDMap mnu = context.MenuIDMaps.Where(mid => mid.MenuID == menu.MenuID).FirstOrDefault();
                                // When a map with this MenuID is already stored, the default is
                                // skipped completely, including its program. An existing row keeps
                                // its program even if the default carries a different name, and
                                // the default's ProgramIdentity is never attached.
                                if (mnu == null)
                                {
                                    // not in DBMS
                                    ProgramIdentity prg = context.ProgramIdentities.Where(pid => pid.FriendlyName == menu.Program.FriendlyName).FirstOrDefault();
                                    // Swapping in the stored program matters because DbSet.Add
                                    // marks every untracked entity reachable from the map as
                                    // Added. Without the swap, the default's fresh ProgramIdentity
                                    // would be inserted as a second program with the same name.
                                    // When no program is found, the map and its new program are
                                    // added together.
                                    if (prg != null)
                                    {
                                        // it's in DBMS; set the hard link
                                        menu.Program = prg;
                                    }
                                    // add to the MenuIDMaps
                                    context.MenuIDMaps.Add(menu);
                                }
                                // ignore otherwise!
                                // causes conflicts across machines!
                            }
                        );

                        // get a single instance of each of the licence types
                        Licence[] licences = { new Licence(LicenceType.CONCURRENT),
                                           new Licence(LicenceType.DISK),
                                           new Licence(LicenceType.DISTRIBUTABLE),
                                           new Licence(LicenceType.HARDLOCK),
                                           new Licence(LicenceType.SENTINEL),
                                           new Licence(LicenceType.ROAM),
                                           new Licence(LicenceType.OTHER),
                                           new Licence(LicenceType.FAIL) };

                        // AddOrUpdate comes from System.Data.Entity.Migrations and matches on
                        // LicenceCode. For each of the eight licences, it looks for a stored row
                        // with that code and stages an insert when there is none. Otherwise it
                        // copies the licence's values onto the stored row. Unlike the menu loop,
                        // which skips existing rows, existing licences are updated.
                        context.Licences.AddOrUpdate(li => li.LicenceCode, licences);
                        // One SaveChanges commits the menu maps, their programs and the licences,
                        // and EF wraps it in a single transaction. It first validates the required
                        // fields and lengths set in OnModelCreating, so one invalid entity stops
                        // the whole save before anything is written.
                        context.SaveChanges();
                    }
                }
                catch (Exception)
                {
                    // A bare throw rethrows the same exception with its original stack trace.
                    // Failures from creation, queries or SaveChanges therefore leave
                    // InitializeDatabase exactly as they would with no try block at all.
                    throw;
                }

            }
        }
        #endregion Inner Classes
    }
}
