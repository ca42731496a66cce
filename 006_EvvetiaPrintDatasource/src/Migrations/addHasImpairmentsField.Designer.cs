namespace Evvetia.Print.Datasource.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class addHasImpairmentsField : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(addHasImpairmentsField));
        
        string IMigrationMetadata.Id
        {
            get { return "201901100639568_addHasImpairmentsField"; }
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
