/*
 * Checks that a Comment raises PropertyChanged only when a property really changes, and what the
 * three-argument CommentEventArgs leaves at its defaults.
 */
using System.Collections.Generic;
using Footnotes.Commands;
using Footnotes.Models;
using Xunit;

namespace Tests.Footnotes
{
    public class CommentTests
    {
        [Fact]
        public void CommentRaisesAChangeOnlyWhenAValueChanges()
        {
            var comment = new Comment(1, "first", "user1");
            var changed = new List<string>();
            comment.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            comment.Content = "second";
            // The same value again raises nothing.
            comment.Content = "second";
            comment.Row = 3;
            comment.InEditMode = true;
            // Sno is absent from the expected list, so setting it to 1 must raise no event.
            comment.Sno = 1;

            // One Content change raises ContentBackingField before Content.
            Assert.Equal(new[] { "ContentBackingField", "Content", "Row", "InEditMode" }, changed);
            Assert.Equal("second", comment.ContentBackingField);
        }

        [Fact]
        public void CommentEventArgsWithoutACellHaveNoPosition()
        {
            // Without a cell, Row and Col are -1 and InEditMode is false.
            var args = new CommentEventArgs("note", 2, 7);
            Assert.Equal(new object[] { "note", 2, 7, -1, -1, false },
                         new object[] { args.CommentData, args.Priority, args.CommentSno, args.Row, args.Col, args.InEditMode });
        }
    }
}
