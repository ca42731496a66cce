namespace Evvetia.Print.Datasource.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class initialize : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(initialize));
        
        string IMigrationMetadata.Id
        {
            get { return "201812311120070_initialize"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
