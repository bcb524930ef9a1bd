/*
 * Wraps a list of exam attempts in one container object.
 */
using System.Collections.Generic;

namespace ObroZa.Models
{
    public class ExamAttemptList
    {
        public List<ExamAttempts> ExamAttempts { get; set; }

    }
}
