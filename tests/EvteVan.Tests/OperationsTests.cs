/*
 * UI tests for the Operations carousel: team, key activities, key partnerships and the strengths
 * and development areas ranking. Account seeds the team, activities and a partner through the API,
 * and OpenCard signs in and walks the carousel to one card. The popup helpers then fill forms by
 * element index taken from Screen. Each test syncs, reads the plan from the server, and where it
 * reopens the card, checks that the app shows the saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Localization;
using Xunit;

namespace EvteVan.Tests
{
    // The Operations card: team, key activities, key partnerships, strengths and weaknesses.
    public class OperationsTests : PhoneTest
    {
        public OperationsTests(ServerFixture server) : base(server)
        {
        }

        // An account whose team (each with a high-school education), key activities (all the first
        // member's) and one partner are saved through the API as the app saves them.
        static string Account(string[] team, string[] activities = null, bool partner = false)
        {
            var email = NewAccount();
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            Http.AuthToken = student.AutenticationToken;
            var plan = Api(() => JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId));
            // Fills the first team.Length slots of the plan's team list, so the plan must already
            // hold at least that many; the team test sees ten.
            for (int i = 0; i < team.Length; i++)
                (plan.Team[i].Name, plan.Team[i].Selected, plan.Team[i].EducationLevel) = (team[i], true, "high_school");
            Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, plan.Team, BpSection.Team)));
            if (activities != null)
                Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, activities.Select(a => new KeyActivity { Name = a, EmployeeId = plan.Team[0].Id }).ToList(), BpSection.KeyActivities)));
            if (partner)
                Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, new List<KeyPartnership> { new KeyPartnership { Name = "Acme", Type = "supplier" } }, BpSection.KeyPartnerships)));
            return email;
        }

        // Sign-in with a fresh install, the Operations carousel moved on to the card (each card before
        // it opened and left), then the card's button.
        void OpenCard(string email, int card)
        {
            SignIn(email);
            Menu("Business Plan");
            Tap("Operations");
            // Pages from 2 up to the one before the card are opened through their view and left,
            // as a user would have done. For card 1 the loop does not run.
            for (int page = 2; page < card; page++)
            {
                // The first numbered "view" line after a page's header gives the index to tap.
                Do($"tap {Regex.Match(Screen, $@"page {page}.*\n\s+(\d+)\. view").Groups[1].Value}");
                Do("back");
            }
            // From the card's page header, skips every numbered line that is not a button and
            // captures the first button's index in group 2.
            Do($"tap {Regex.Match(Screen, $@"page {card}.*\n(\s+\d+\. (?!button).*\n)*\s+(\d+)\. button").Groups[2].Value}");
        }

        // Taps the icon that many places after the line that holds the text (a row's edit or remove).
        void Icon(string text, int after) => Do($"tap {Line(text) + after}");

        void Pick(string question, int index) => Do($"pick {Line(question) + 1} {index}");

        // The team member popup, opened by + or a row's edit icon: name, education, then SAVE.
        void Member(string name, int education)
        {
            Type("entry:", name);
            Pick(AppResources.TeamEmployeeEducationXF, education);
            Tap("SAVE");
        }

        // The key activity popup: name and responsible member, then SAVE.
        void Activity(string name, int member)
        {
            Type("entry:", name);
            Pick("Who is responsible?", member);
            Tap("SAVE");
        }

        // The partner popup: type (when it can be changed) and name, then SAVE.
        void Partner(int type, string name)
        {
            if (type >= 0)
                Pick(AppResources.KeyPartnershipText1, type);
            Type("entry:", name);
            Tap("SAVE");
        }

        [Fact]
        public void TeamMembersAddedEditedAndRemovedReachTheServerAndComeBack()
        {
            var email = NewAccount();
            // Card 1 opens with no pages walked.
            OpenCard(email, 1);
            Assert.StartsWith("== Team ==", Screen);
            // The + button is rendered with an icon label, so its text matches "button: " alone.
            Tap("button: ");
            Member("Alice", 5);
            Tap("button: ");
            Member("Bob", 1);
            Tap("button: ");
            Member("Carol", 2);
            // Two lines after a team row's name is its edit icon; three lines after it, as used
            // for Carol, is its remove icon.
            Icon("label: Bob", 2);
            // Bob is renamed Robert and given education option 6.
            Member("Robert", 6);
            Icon("label: Carol", 3);
            Answer("Yes");
            Tap("Done");
            // A check mark shown before the Team title marks the card completed.
            Assert.Matches(@"text: ✓\n\s+\d+\. text: Team", Screen);
            Sync();

            var team = ServerPlan().Team.FindAll(e => e.Selected);
            Assert.Equal(new[] { "Alice", "Robert" }, team.Select(e => e.Name));
            // Option 5 is stored as bachelors_degree and option 6 as masters_degree.
            Assert.Equal(new[] { "bachelors_degree", "masters_degree" }, team.Select(e => e.EducationLevel));
            // The removed member is unselected, not deleted, so the team list keeps its ten
            // entries.
            Assert.Equal(10, ServerPlan().Team.Count);

            OpenCard(email, 1);
            // A member with only name and education shows defaults for the other details.
            Assert.Matches(@"label: Alice\n\s+\d+\. label: Bachelor's degree, Less than 3 months, Manages: No", Screen);
            Assert.Contains("label: Robert\n", Screen);
            Assert.DoesNotContain("Carol", Screen);
        }

        [Fact]
        public void KeyActivitiesWithTheirMembersReachTheServerAndGoWithARemovedMember()
        {
            var email = Account(new[] { "Alice", "Bob" });
            OpenCard(email, 2);
            Assert.StartsWith("== Key Activities ==", Screen);
            Tap("button: +");
            Activity("Sales", 0);
            Tap("button: +");
            Activity("Accounting", 1);
            Tap("button: +");
            Activity("Delivery", 1);
            // On the activities card, three lines after a row's name is its edit icon and two
            // lines after is remove, the reverse of the team rows.
            Icon("label: Sales", 3);
            Activity("Selling", 1);
            Assert.DoesNotContain("label: Sales\n", Screen);
            Icon("label: Delivery", 2);
            Tap("Done");
            Sync();

            var plan = ServerPlan();
            var ids = plan.Team.FindAll(e => e.Selected).ToDictionary(e => e.Id, e => e.Name);
            // Member ids are mapped to names: the edited activity keeps its place and moves to
            // Bob, and Delivery is gone.
            Assert.Equal(new[] { "Selling:Bob", "Accounting:Bob" }, plan.KeyActivities.Select(a => a.Name + ":" + ids[a.EmployeeId]));

            OpenCard(email, 2);
            Assert.Matches(@"label: Selling\n\d+\. label: Bob\n", Screen);
            Assert.DoesNotContain("Delivery", Screen);

            // Removing Bob on the team page takes his activities off the server too.
            Do("back");
            Tap("EDIT");
            // Removing Bob leaves no activity with a responsible member, so the server's activity
            // list ends up empty.
            Icon("label: Bob", 3);
            Answer("Yes");
            Tap("Done");
            Sync();
            plan = ServerPlan();
            Assert.Equal(new[] { "Alice" }, plan.Team.FindAll(e => e.Selected).Select(e => e.Name));
            Assert.Empty(plan.KeyActivities);

            // Two activities whose names are blank share one row, as two of the same name do.
            var blank = new List<KeyActivity> { new KeyActivity { Name = " ", EmployeeId = plan.Team[0].Id }, new KeyActivity { Name = " ", EmployeeId = plan.Team[0].Id } };
            // Sends two activities with the same blank name for Alice; the card must still open
            // with its title.
            Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(plan.StudentId, blank, BpSection.KeyActivities)));
            OpenCard(email, 2);
            Assert.StartsWith("== Key Activities ==", Screen);
        }

        [Fact]
        public void KeyPartnershipsAddedEditedAndRemovedReachTheServerAndComeBack()
        {
            var email = Account(new[] { "Alice" }, new[] { "Sales" });
            OpenCard(email, 3);
            Assert.StartsWith("== Key Partnerships ==", Screen);
            Tap("button: +");
            // Acme is added with type option 13, which lists it under Supplier; Angel Fund, with
            // option 2, is listed under Investor.
            Partner(13, "Acme");
            Tap("button: +");
            Partner(2, "Angel Fund");
            // Tapping a type label opens its group so that its rows, and their icons, appear on
            // screen.
            Tap("label: Investor");
            Icon("label: Angel Fund", 1);
            Answer("Yes");
            Tap("label: Supplier");
            Icon("label: Acme", 2);
            // Passing -1 skips the type picker, so the edit keeps Acme's type and changes only the
            // name.
            Partner(-1, "Acme Ltd");
            Tap("Done");
            Sync();

            Assert.Equal(new[] { "supplier:Acme Ltd" }, ServerPlan().KeyPartnerships.Select(p => p.Type + ":" + p.Name));

            OpenCard(email, 3);
            Assert.Matches(@"label: Supplier \[tap\]\n\d+\. label: Acme Ltd\n", Screen);
            Assert.DoesNotContain("Angel Fund", Screen);
        }

        [Fact]
        public void RankedKeyActivitiesMarkTheDevelopmentAreasOnTheServer()
        {
            var email = Account(new[] { "Alice" }, new[] { "Sales", "Accounting" }, true);
            OpenCard(email, 4);
            Assert.Contains("label: Sales\n", Screen);
            // Yes ranks Sales as a strength and No ranks Accounting as an area to develop; the
            // server stores this as IsDevelopmentArea false and true.
            Tap("Yes");
            Tap("No");
            Assert.Matches(@"row: \n\s+\d+\. label: Sales\n", Screen);
            Tap("Areas to develop");
            Assert.Matches(@"row: \n\s+\d+\. label: Accounting\n", Screen);
            Tap("Done");
            Assert.Matches(@"text: ✓\n\s+\d+\. text: Strengths", Screen);
            Sync();

            Assert.Equal(new[] { "Sales:False", "Accounting:True" }, ServerPlan().KeyActivities.Select(a => a.Name + ":" + a.IsDevelopmentArea));
        }

        [Fact]
        public void PopupsAskForANameAnEducationAResponsibleMemberAndAPartnerType()
        {
            OpenCard(NewAccount(), 1);
            Tap("button: ");
            Tap("SAVE");
            // The team popup checks the name first, then the education, and only saves once both
            // are given.
            Assert.Contains($"-- alert: {AppResources.TeamEmployeeEnterUsername} --", Screen);
            Answer("OK");
            Type("entry:", "Alice");
            Tap("SAVE");
            Assert.Contains($"-- alert: {AppResources.TeamEmployeeSelectEducation} --", Screen);
            Answer("OK");
            Pick(AppResources.TeamEmployeeEducationXF, 0);
            Tap("SAVE");
            Tap("Done");

            Tap("START");
            Tap("button: +");
            Type("entry:", "Sales");
            Tap("SAVE");
            Assert.Contains($"-- alert: {AppResources.KeyActivitiesSelectResponsible} --", Screen);
            Answer("OK");
            Pick("Who is responsible?", 0);
            Tap("SAVE");
            Tap("Done");

            Tap("START");
            Tap("button: +");
            Tap("SAVE");
            // The partner popup checks the type before the name, and the popup stays open after
            // the name alert.
            Assert.Contains($"-- alert: {AppResources.TypePartnershipSelect} --", Screen);
            Answer("OK");
            Pick(AppResources.KeyPartnershipText1, 0);
            Tap("SAVE");
            Assert.Contains($"-- alert: {AppResources.NamePartnershipSelect} --", Screen);
            Answer("OK");
            Assert.Contains("-- popup: (EditKeyPartnershipPage) --", Screen);
        }
    }
}
