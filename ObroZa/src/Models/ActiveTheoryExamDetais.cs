/*
 * Groups an exam attempt with a product and a content item so they can be passed around as one
 * object. Each of the three properties reads and writes its own private field directly, with no
 * checks and no state shared between them.
 */
namespace ObroZa.Models
{
   public class ActiveTheoryExamDetais
    {
        private ExamAttempt _theoryexam;
        private Product _ActiveProduct; 
        private Content _ActiveContent;

        public ExamAttempt theoryexam
        {
            get
            {
                return _theoryexam;
            }
            set
            {
                _theoryexam = value;
            }
        }

        public Product ActiveProduct
        {
            get
            {
                return _ActiveProduct;
            }
            set
            {
                _ActiveProduct = value;
            }
        }

        public Content ActiveContent
        {
            get
            {
                return _ActiveContent;
            }
            set
            {
                _ActiveContent = value;
            }
        }

    }
}
