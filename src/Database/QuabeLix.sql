CREATE TABLE tblContacts (CO_ID INTEGER PRIMARY KEY AUTOINCREMENT, CO_FirstName TEXT, CO_LastName TEXT, CO_Deleted BOOLEAN DEFAULT 0);
CREATE TABLE tblContactEmails (CE_ID INTEGER PRIMARY KEY AUTOINCREMENT, CO_ID INTEGER, CE_Email TEXT, CE_Default BOOLEAN DEFAULT 0);
CREATE TABLE tblContactPhones (CP_ID INTEGER PRIMARY KEY AUTOINCREMENT, CO_ID INTEGER, CP_Phone TEXT, PT_ID INTEGER, CP_Default BOOLEAN DEFAULT 0);
CREATE TABLE tblPhoneTypes (PT_ID INTEGER PRIMARY KEY, PT_Name_en TEXT);
CREATE TABLE tblContactsType (CT_ID TEXT PRIMARY KEY, CT_Name_en TEXT, CT_ParentType TEXT);
CREATE TABLE tblTeams (TE_ID INTEGER PRIMARY KEY AUTOINCREMENT, TE_Name TEXT, TE_Deleted BOOLEAN DEFAULT 0);
CREATE TABLE tblPlayers (PL_ID INTEGER PRIMARY KEY);
CREATE TABLE tblTeams_Players (TE_ID INTEGER, PL_ID INTEGER, PRIMARY KEY (TE_ID, PL_ID));
CREATE TABLE tblTeamContacts (TE_ID INTEGER, CO_ID INTEGER, CT_ID TEXT, PRIMARY KEY (TE_ID, CO_ID));
CREATE TABLE tblPlayerContacts (PL_ID INTEGER, CO_ID INTEGER, CT_ID TEXT, PRIMARY KEY (PL_ID, CO_ID));
CREATE TABLE tblActivitiesAttendies (CO_ID INTEGER);
CREATE TABLE tblPracticeSessionsRoster (CO_ID INTEGER);
CREATE TABLE tblPracticeSessionsStaff (CO_ID INTEGER);
CREATE VIEW Query_ContactsDefaultEmails AS SELECT CO_ID, CE_Email FROM tblContactEmails WHERE CE_Default = 1;

INSERT INTO tblPhoneTypes VALUES (1, 'Home'), (2, 'Work'), (3, 'Cell'), (4, 'Fax');
INSERT INTO tblContactsType VALUES
  ('AssistCoach', 'Assistant coach', 'Staff'), ('Coach', 'Coach', 'Staff'), ('Manager', 'Manager', 'Staff'),
  ('Owner', 'Owner', 'Staff'), ('Secretary', 'Secretary', 'Staff'),
  ('Father', 'Father', 'Player'), ('Mother', 'Mother', 'Player'), ('OtherParent', 'Other parent', 'Player');
