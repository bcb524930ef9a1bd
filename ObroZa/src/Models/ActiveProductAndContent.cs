/*
 * Pairs one Product with one Content, and either reference may be null.
 */
namespace ObroZa.Models
{
    public class ActiveProductAndContent
    {
        public Product ActiveProduct { get; set; }
        public Content ActiveContent { get; set; }
    }
}
