using brarenia.core.model;
using Microsoft.EntityFrameworkCore;

namespace brarenia.core.dotnet.Data;

public class HealthAppDbContext : DbContext {
    public HealthAppDbContext(DbContextOptions<HealthAppDbContext> options) : base(options) {
    }

    public DbSet<DataStore> DataStores => Set<DataStore>();
    public DbSet<DataEntry> DataEntries => Set<DataEntry>();

    protected override void OnModelCreating(ModelBuilder modelBuilder) {
        // A place belongs to its entry alone, so its columns sit in the entry's own row.
        modelBuilder.Entity<DataEntry>().OwnsOne(e => e.Location);
    }
}
