/*
 * Decides whether an email address belongs to a tester, either by exact match against a fixed list
 * or by a QA domain suffix.
 */
using System.Linq;

namespace Pelbenor.ai.Core.Helpers;
public static class TesterHelper
{
    private static readonly string[] Testers =
    [
        "tester01@company.example",
        "tester01@staff.company.example",
        "tester02@mail.example",
        "tester03@mail.example",
        "tester04@company.example",
        "tester04@staff.company.example",
        "tester05@mail.example",
        "tester06@company.example",
        "tester06@staff.company.example",
        "tester07@mail.example",
        "tester08@company.example",
        "tester08@staff.company.example",
        "tester09@mail.example",
        "tester10@mail.example",
        "tester11@mail.example",
        "tester12@mail.example",
        "tester13@company.example",
        "tester14@mail.example",
        "tester15@mail.example",
        "tester16@staff.company.example",
        "tester17@staff.company.example",
        "tester18@staff.company.example",
        "tester19@company.example",
        "tester20@mail.example",
        "tester21@mail.example"
    ];

    public static bool IsTester(string? email)
    {
        if (string.IsNullOrWhiteSpace(email))
            return false;


        // Both the list lookup and the suffix check are case-sensitive, so an address with
        // different letter case is not treated as a tester.
        return Testers.Contains(email) || email.EndsWith("@qa.company.example");
    }
}
