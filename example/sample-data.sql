-- Sample data for the example and the tests: one employee, E001, whose position P001 carries two KPIs and two
-- qualifications with key behaviours; the direct supervisor; the parameters; index score ranges; a signed-in user.
INSERT INTO susertoken (Token, UserName, LangId) VALUES ('TOKEN-HR', 'hradmin', 'EN');
INSERT INTO smessage (MessageID, LangId, MessageText) VALUES ('', 'EN', 'The appraisal cannot be calculated: it has no appraiser.');
INSERT INTO PCMEPGENPARAM (Parameter, Sequence, StartDate, EndDate, Value1, Value2) VALUES
    ('PHRPMSDEFFORM', 1, '20200101', '99991231', 'STD', ''),
    ('WEIGHTPMS', 1, '20200101', '99991231', '70', '30'),
    ('ASSESSMENTCODEFORTALENT', 1, '20200101', '99991231', '', 'TOOL01'),
    ('ASSESSMENTCODEFORTALENT', 2, '20200101', '99991231', '', 'OPEN'),
    ('ASSESSMENTCODEFORTALENT', 3, '20200101', '99991231', '', 'ANL01');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate) VALUES ('E001', '20200101', '99991231');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, Position, Job) VALUES ('E001', '20200101', '99991231', 'P001', 'J001');
INSERT INTO PCMEPOMRECAP (EmployeeID, DirectSupervisor1) VALUES ('E001', 'E900');
INSERT INTO PHROM0001 (ObjectClass, ObjectID, StartDate, EndDate, ObjectDescription) VALUES
    ('P', 'P001', '20200101', '99991231', 'HR Officer'),
    ('J', 'J001', '20200101', '99991231', 'Officer'),
    ('K', 'K001', '20200101', '99991231', 'Recruitment lead time'),
    ('K', 'K002', '20200101', '99991231', 'Training hours delivered'),
    ('Q', 'Q001', '20200101', '99991231', 'Communication'),
    ('Q', 'Q002', '20200101', '99991231', 'Teamwork');
INSERT INTO PHROM0002 (ObjectClass, ObjectID, StartDate, EndDate, RelationshipDirectory, RelationshipType, RelationshipClass, RelationshipObject) VALUES
    ('P', 'P001', '20200101', '99991231', 'B', '007', 'J', 'J001'),
    ('K', 'K001', '20200101', '99991231', 'B', '001', 'KG', 'KG01');
INSERT INTO PHROM0007 (ObjectClass, ObjectID, StartDate, EndDate, RelationshipClass, KPI, Weight) VALUES
    ('P', 'P001', '20200101', '99991231', 'K', 'K001', 60),
    ('P', 'P001', '20200101', '99991231', 'K', 'K002', 40);
INSERT INTO PHROM0008 (ObjectClass, ObjectID, StartDate, EndDate, Qualification, Weight) VALUES
    ('P', 'P001', '20200101', '99991231', 'Q001', 50),
    ('P', 'P001', '20200101', '99991231', 'Q002', 50);
INSERT INTO PHROM0027 (ObjectClass, ObjectID, Sequence, KeyBehavior) VALUES
    ('Q', 'Q001', 1, 'Listens before answering'),
    ('Q', 'Q001', 2, 'Writes clearly'),
    ('Q', 'Q002', 1, 'Shares knowledge');
INSERT INTO PHRPMFORMPARAM (FormType, AppraisalType, TableRef, FieldName, PMFieldType) VALUES
    ('STD', 'G', 'PHRPA0047', 'AppraisalDate', 'M'),
    ('STD', 'G', 'PHRPA0047', 'AdjustedScore', 'H'),
    ('STD', 'G', 'PHRPA0049', 'KPI', 'M'),
    ('STD', 'G', 'PHRPA0051', 'QualificationID', 'M');
INSERT INTO PHRPMIDXSCOR (Type, MinScore, MaxScore, IndexScore) VALUES
    ('Total', 0, 1.99, 'D'),
    ('Total', 2, 2.99, 'C'),
    ('Total', 3, 3.99, 'B'),
    ('Total', 4, 5, 'A');
